/*
 * Shows the total play time and total points that Balle and Boutons keep in PlayerPrefs, and
 * resets them. RAZ deletes every PlayerPrefs key, so the text is redrawn from the defaults of 0.
 * It then closes the reset panel with the same animator bool and 0.32 s delay as Boutons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TexteScoresTotal : MonoBehaviour {

    public GameObject panneauRAZ;

    public Animator animPanneauRAZ;

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Text>().text = Traduction.Get("acceuil.dureetotale") + AfficheTemps(PlayerPrefs.GetFloat("Total Temps", 0)) + "\n" + Traduction.Get("acceuil.totalpoints") + PlayerPrefs.GetInt("Total Points", 0); 
    }

    string AfficheTemps(float temps)
    {
        // Example: 3725 s gives "1 h 2 min 05 sec"; a zero minute part is left out even when hours
        // are shown, so 3605 s gives "1 h 05 sec".
        int heure = Mathf.FloorToInt(temps / 3600);
        int minute = Mathf.FloorToInt((temps % 3600) / 60);
        int seconde = Mathf.FloorToInt(temps % 60);
        string texte = seconde.ToString("D2") + " sec";
        if (minute != 0)
        {
            texte = minute + " min " + texte;
        }

        if (heure != 0)
        {
            texte = heure + " h " + texte;
        }

        return texte;
    }

	public void RAZ () {
        // Clears every stored key, not only the two totals.
        PlayerPrefs.DeleteAll();
        gameObject.GetComponent<Text>().text = Traduction.Get("acceuil.dureetotale") + AfficheTemps(PlayerPrefs.GetFloat("Total Temps", 0)) + "\n" + Traduction.Get("acceuil.totalpoints") + PlayerPrefs.GetInt("Total Points", 0);
        animPanneauRAZ.SetBool("OuvrePanneau", false);
        StartCoroutine(TimerFermeturePanneau());
    }

    IEnumerator TimerFermeturePanneau()
    {
        yield return new WaitForSeconds(0.32f);
        panneauRAZ.SetActive(false);
    }
}
