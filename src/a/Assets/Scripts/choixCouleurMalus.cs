/*
 * Handles an unpicked ball landing in a container: it is frozen by removing its rigidbody and
 * collider. The first one to land copies the container's points into the chosen ball's pointsMalus
 * and then flags every ball still tagged "Balle", so later arrivals do not change it.
 */
using UnityEngine;

public class CollisionAvecRecipient : MonoBehaviour {

    public bool isPremiereBalleAToucherUnRecipient;
    private GameObject[] listeBalle;

    void Start(){
        isPremiereBalleAToucherUnRecipient = false;
    }

    void OnCollisionEnter2D(Collision2D objetTouche)
    {
        if (objetTouche.collider.tag.Equals("Recipient"))
        {
            GetComponent<Rigidbody2D>().Sleep();
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<Collider2D>());

            if (!isPremiereBalleAToucherUnRecipient)
            {
                // Example: if the first unpicked ball lands in a 100 container and the chosen ball
                // then wins, FinDuJeu subtracts 100.
                GameObject.FindGameObjectWithTag("Balle Choisie").GetComponent<Balle>().pointsMalus = objetTouche.gameObject.GetComponent<PointsRecipient>().getPoints();

                listeBalle = GameObject.FindGameObjectsWithTag("Balle");
                for (int i = 0; i < listeBalle.Length; i++)
                {
                    listeBalle[i].GetComponent<CollisionAvecRecipient>().isPremiereBalleAToucherUnRecipient = true;
                }
            }
        }
    }
}
