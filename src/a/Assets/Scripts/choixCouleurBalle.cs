/*
 * Lets the player pick one of the objects tagged "Balle" by tapping or clicking it. A single touch
 * that has just begun on Android, or a left click elsewhere, is turned into a world point and
 * tested against 2D colliders. The picked ball is retagged "Balle Choisie" and keeps its Balle
 * script, while every other ball loses Balle and gains CollisionAvecRecipient. Then the dialog and
 * this script's object are destroyed and time restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSurBalle_ChoixBalle : MonoBehaviour
{

    public GameObject boutonPause;
    public GameObject indicateurCouleurBalleChoisie;

    void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            // Exactly one touch is required; multi-touch is ignored.
            if(Input.touchCount > 0 && Input.touchCount < 2) {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    checkTouch(Input.GetTouch(0).position);
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            checkTouch(Input.mousePosition);
        }
    }

    void checkTouch(Vector3 pos)
    {
        Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        Collider2D hit = Physics2D.OverlapPoint(touchPos);
        if (hit && hit.tag.Equals("Balle"))
        {
            ChoixBalle(hit.gameObject);
        }
    }

    void ChoixBalle(GameObject balleTouchee)
    {

        // The list is built before retagging, so it still holds the touched ball, which the Equals
        // test skips.
        GameObject[] listeBalle = GameObject.FindGameObjectsWithTag("Balle");
        for(int i = 0; i < listeBalle.Length; i++)
        {
            if(!listeBalle[i].Equals(balleTouchee))
            {
                Destroy(listeBalle[i].GetComponent<Balle>());
                listeBalle[i].AddComponent<CollisionAvecRecipient>();
            }
            
        }

        // Retagged after the loop; CollisionAvecRecipient and CollisionAvecTrou look the chosen
        // ball up by this tag.
        balleTouchee.tag = "Balle Choisie";
        Destroy(GameObject.Find("SCRIPT Choix Balle"));
        Destroy(GameObject.Find("Boite Dialog Choix Couleur Balle"));
        boutonPause.SetActive(true);
        indicateurCouleurBalleChoisie.SetActive(true);
        indicateurCouleurBalleChoisie.GetComponent<Image>().color = balleTouchee.GetComponent<SpriteRenderer>().color;
        // Resumes the physics that NouvellePartieAleatoire stopped after building the board.
        Time.timeScale = 1;
    }
}
