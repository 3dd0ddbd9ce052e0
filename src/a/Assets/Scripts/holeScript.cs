/*
 * Destroys any object that touches a hole and plays a particle burst where it was; if it is the
 * chosen ball, the round first ends as lost through FinDuJeu("Trou").
 */
using UnityEngine;

public class CollisionAvecTrou : MonoBehaviour {

    public ParticleSystem particleExplosionBalle;

    void OnCollisionEnter2D(Collision2D objetTouche)
    {
        if (objetTouche.collider.tag.Equals("Balle Choisie"))
        {
            objetTouche.gameObject.GetComponent<Balle>().FinDuJeu("Trou");
        }
        Instantiate(particleExplosionBalle, objetTouche.gameObject.transform.position, Quaternion.identity);
        Destroy(objetTouche.gameObject);
    }
}
