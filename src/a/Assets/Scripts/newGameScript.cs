/*
 * Builds a random board when the game scene starts. Awake picks a camera size from a list that
 * grows with screen height. Start derives the container count and horizontal limit from that size,
 * spreads the balls across the top, and lays a row of containers at the bottom. It then fills a
 * staggered grid of nails and puts holes and pivot bars on random nail positions. After 0.32 s
 * time stops so the ball-choice dialog waits; the static tempsChrono counts scaled play time for
 * Balle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NouvellePartieAleatoire : MonoBehaviour {
    public GameObject go_clouBleu;
    public GameObject go_clouRouge;
    public GameObject go_barrePivot;
    public GameObject go_trou;
    public GameObject go_recipient_1pts;
    public GameObject go_recipient_10pts;
    public GameObject go_recipient_100pts;

    Vector3 position;

    float sizeCamera, positionX, positionY;
    int nombreRecipientsSur2, limiteX, limiteBasse, limiteHaute;
    float ecartEntreClou, deltaPositionClou;
    List<Vector2> listePositionClous;

    public static float tempsChrono;

    GameObject[] listeBalle;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        int[] listeSizeCamera;
        // Example: a height of 1080 allows sizes 10 to 30, and 1200 or more adds 35 and 40.
        if (Screen.height >= 1200)
        {
            listeSizeCamera = new int[] { 10, 15, 20, 25, 30, 35, 40 };
        }else if (Screen.height > 1000)
        {
            listeSizeCamera = new int[] { 10, 15, 20, 25, 30 };
        }
        else
        {
            listeSizeCamera = new int[] { 10, 15, 20 };
        }
        // The int overload of Random.Range excludes its maximum, so any index of the list can be
        // drawn.
        Camera.main.orthographicSize = listeSizeCamera[Random.Range(0, listeSizeCamera.Length)];

    }
	
	void Start () {
        tempsChrono = 0;
        Time.timeScale = 1;

        sizeCamera = Camera.main.orthographicSize;
        listePositionClous = new List<Vector2>();
        
        // Définit l'écart entre les clous
        ecartEntreClou = 2.0f;

        deltaPositionClou = 0.3f;

        // Définit le nombre de récipients et la limite horizontale des clous selon la taille de la caméra
        if (sizeCamera == 10)
        {
            nombreRecipientsSur2 = 4;
            limiteX = 6;
        }
        else if (sizeCamera == 15)
        {
            nombreRecipientsSur2 = 6;
            limiteX = 9;
        }
        else if (sizeCamera == 20)
        {
            nombreRecipientsSur2 = 8;
            limiteX = 12;
        }
        else if (sizeCamera == 25)
        {
            nombreRecipientsSur2 = 10;
            limiteX = 15;
        }
        else if (sizeCamera == 30)
        {
            nombreRecipientsSur2 = 12;
            limiteX = 18;
        }
        else if (sizeCamera == 35)
        {
            nombreRecipientsSur2 = 14;
            limiteX = 21;
        }
        else if (sizeCamera == 40)
        {
            nombreRecipientsSur2 = 16;
            limiteX = 24;
        }

        // sizeCamera is a float, so the division is not truncated. For size 10: 1200/800 = 1.5,
        // plus 1.28, minus 10 gives -7.22. limiteBasse is then (int)(-3.22) = -3 (truncated toward
        // zero) and limiteHaute is 6.
        positionY = ( 60 * sizeCamera * 2/ 800) + 1.28f - sizeCamera;
        limiteBasse = (int)(positionY + ecartEntreClou * 2);
        limiteHaute = (int)(sizeCamera - ecartEntreClou * 2);

        listeBalle = GameObject.FindGameObjectsWithTag("Balle");
        // limiteX is an int, so this is integer division, e.g. 9*2/4 = 4. Each ball gets its own
        // zone of that width starting at -limiteX, 1.5 spacings above the top row of nails; for
        // size 10 the zones are -6..-3, -3..0, 0..3 and 3..6.
        float tailleZone = limiteX * 2 / 4;
        for (int i = 0; i < listeBalle.Length; i++)
        {
            listeBalle[i].transform.position = new Vector3(Random.Range(-limiteX + tailleZone * ( i ), - limiteX + tailleZone * ( i + 1 )) , limiteHaute + ecartEntreClou * 1.5f, 0);
        }

        // Création des récipients
        for (int j = 0; j < nombreRecipientsSur2 * 2; j++)
        {
            // Centres are 1.5 apart and symmetric about 0; with 4 per side, j = 0 gives -5.25 and
            // j = 7 gives 5.25.
            positionX = 1.5f * (j - nombreRecipientsSur2) + 0.75f;
            position = new Vector3(positionX, positionY, 0f);

            // The draw is 0 to 99: 81 to 99 (19%) gives 100 points, 51 to 80 (30%) gives 10, and
            // the rest (51%) gives 1.
            int couleurPointsTirage = Random.Range(0, 100);
            if (couleurPointsTirage > 80)
            {
                Instantiate(go_recipient_100pts, position, Quaternion.identity);
            }
            else if (couleurPointsTirage > 50)
            {
                Instantiate(go_recipient_10pts, position, Quaternion.identity);
            }
            else {
                Instantiate(go_recipient_1pts, position, Quaternion.identity);
            }
        }

        // Création des clous
        float nb_ligne = 0;
        // Rows are 2 apart, and odd rows are shifted right by 1 through PairImpair. For size 10, y
        // is -3, -1, 1, 3, 5 and x is -6 to 6, which makes 35 nails.
        for (float y = limiteBasse; y <= limiteHaute; y += ecartEntreClou)
        {
            for(float x = -limiteX; x <= limiteX; x += ecartEntreClou)
            {
                positionX = x + ecartEntreClou/2 * PairImpair(nb_ligne);
                positionY = y;
                position = new Vector2(positionX, positionY);
                // Each nail is jittered by up to 0.3, including in z.
                position += Random.insideUnitSphere * deltaPositionClou;

                if (Random.value < 0.5f)
                {
                    Instantiate(go_clouBleu, position, Quaternion.identity);
                }
                else
                {
                    Instantiate(go_clouRouge, position, Quaternion.identity);
                }

                listePositionClous.Add(position);
            }
            nb_ligne++;
        }

        // Création des trous
        int nombreClous = listePositionClous.Count;
        // The divisor is drawn again at every check and the division is integer, so the count
        // varies. With 35 nails no hole is made (35/40 is 0), and a bar appears only if the first
        // bar divisor drawn is at most 35. Holes and bars sit on nail positions and may share
        // them.
        for (float k = 1; k <= nombreClous / (Random.Range(40, 60)); k++)
        {
            position = listePositionClous[Random.Range(0, nombreClous)];
            Instantiate(go_trou, position, Quaternion.identity);
        }

        // Création des barres
        for (float l = 1; l <= nombreClous / Random.Range(30, 50) ; l++)
        {
            position = listePositionClous[Random.Range(0, nombreClous)];
            GameObject barre = Instantiate(go_barrePivot, position, Quaternion.identity);
            // Speed is either -200 or 200.
            barre.GetComponent<BarrePivotRotation>().speed = (Random.Range(0, 2) * 400) - 200;
        }

        StartCoroutine(TimerAnimBoiteDialog());
    }

    void Update () {
        // deltaTime is 0 while timeScale is 0, so the pause, the choice dialog and the end panel
        // add no time.
        tempsChrono += Time.deltaTime;
    }

    /// <summary>
    /// Returns 0 for an even row index and 1 for an odd one.
    /// </summary>
    int PairImpair(float nombre)
    {
        if((nombre / 2) - Mathf.FloorToInt((nombre / 2)) == 0)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    IEnumerator TimerAnimBoiteDialog()
    {
        yield return new WaitForSeconds(0.32f);
        // Time then stays stopped until ChoixBalle sets it back to 1.
        Time.timeScale = 0;
    }
}
