/*
 * Shows the flag of the current language on this object's Image and switches language. Start
 * passes Traduction.langue to ModifieDrapeau, which compares it with SystemLanguage names to pick
 * a sprite. ChangeLangue stores the new language, loads it through Traduction.ChargeFichier, hides
 * the panel and reloads the home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChoixLangue : MonoBehaviour {

    public GameObject panneauChoixLangue;
    public Sprite[] listeDrapeau;

    Image componentImage;

    // Use this for initialization
    void Start () {
        componentImage = GetComponent<Image>();
        ModifieDrapeau(Traduction.langue);
    }

    public void OuvrePanneauChoixLangue()
    {
        panneauChoixLangue.SetActive(true);
    }

    public void ChangeLangue(string langue)
    {
        Traduction.langue = langue;
        Traduction.ChargeFichier(langue);
        panneauChoixLangue.SetActive(false);
        // Reloading lets components that build text in Start, such as TexteScoresTotal, read the
        // new language.
        SceneManager.LoadScene("Acceuil");
    }

    private void ModifieDrapeau(string langue)
    {
        // listeDrapeau needs at least seven sprites: indexes 0 and 2 to 6 match the languages
        // tested, and index 1 is used for any other value, including English.
        if (langue.Equals(SystemLanguage.French.ToString()))
        {
            componentImage.sprite = listeDrapeau[0];
        }else if (langue.Equals(SystemLanguage.Spanish.ToString()))
        {
            componentImage.sprite = listeDrapeau[2];
        }
        else if (langue.Equals(SystemLanguage.Dutch.ToString()))
        {
            componentImage.sprite = listeDrapeau[3];
        }
        else if (langue.Equals(SystemLanguage.Italian.ToString()))
        {
            componentImage.sprite = listeDrapeau[4];
        }
        else if (langue.Equals(SystemLanguage.Russian.ToString()))
        {
            componentImage.sprite = listeDrapeau[5];
        }
        else if (langue.Equals(SystemLanguage.Japanese.ToString()))
        {
            componentImage.sprite = listeDrapeau[6];
        }
        else
        {
            componentImage.sprite = listeDrapeau[1];
        }

    }
}
