/*
 * Handles the menu and in-game buttons and the Escape key. With time stopped (end panel, pause or
 * ball-choice dialog), Escape goes home, and costs 50 points if the pause panel is showing. On the
 * scene with build index 0, it closes an open panel or quits; otherwise it toggles pause. Panels
 * open at once but close by clearing the animator bool "OuvrePanneau", then all three are
 * deactivated 0.32 s later, with panneau remembering which one is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boutons : MonoBehaviour {

    /// <summary>
    /// Name of the open panel ("Infos", "Aide" or "RAZ"); null until OuvrePanneau is first called,
    /// and empty after FermePanneau.
    /// </summary>
    string panneau;

    public GameObject panneauInfos;
    public GameObject panneauAide;
    public GameObject panneauPause;
    public GameObject panneauRAZ;

    public Animator animPanneauInfos;
    public Animator animPanneauAide;
    public Animator animPanneauRAZ;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Time is also 0 while the ball-choice dialog waits, so Escape there goes home without
            // the 50-point cost, because the pause panel is not active.
            if (Time.timeScale == 0)
            {
                if (panneauPause.activeInHierarchy)
                {
                    RetourAcceuilDepuisPause();
                }
                else
                {
                    RetourAcceuil();
                }
            }
            else if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (!string.IsNullOrEmpty(panneau))
                {
                    FermePanneau();
                }
                else
                {
                    Application.Quit();
                }
            }
            else
            {
                Pause();
            }
        }
    }

    public void Quitter()
    {
        Application.Quit();
    }

    public void JeuPachinkoAlleatoire()
    {
        SceneManager.LoadScene("Pachinko Alleatoire");
    }
    public void RetourAcceuil()
    {
        // timeScale is global and stays the same across scene loads, so it is reset here or the
        // home scene would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Acceuil");
    }
    public void RetourAcceuilDepuisPause()
    {
        // Leaving a paused game takes 50 from the stored total, which can make it negative.
        PlayerPrefs.SetInt("Total Points", PlayerPrefs.GetInt("Total Points", 0) - 50);
        PlayerPrefs.Save();

        Time.timeScale = 1;
        SceneManager.LoadScene("Acceuil");
    }

    public void OuvrePanneau(string p)
    {
        // An unknown name is still stored even though no panel is shown.
        panneau = p;

        if (panneau.Equals("Infos"))
        {
            panneauInfos.SetActive(true);
        }
        else if (panneau.Equals("Aide"))
        {
            panneauAide.SetActive(true);
        }
        else if (panneau.Equals("RAZ"))
        {
            panneauRAZ.SetActive(true);
        }
    }
    public void FermePanneau()
    {
        if (panneau.Equals("Infos"))
        {
            animPanneauInfos.SetBool("OuvrePanneau", false);
        }
        else if (panneau.Equals("Aide"))
        {
            animPanneauAide.SetBool("OuvrePanneau", false);
        }
        else if (panneau.Equals("RAZ"))
        {
            animPanneauRAZ.SetBool("OuvrePanneau", false);
        }

        // Cleared before the delayed deactivation, so Escape during the 0.32 s wait takes the quit
        // branch in Update.
        panneau = string.Empty;

        StartCoroutine(TimerFermeturePanneau());
    }

    IEnumerator TimerFermeturePanneau()
    {
        // WaitForSeconds uses scaled time, so this relies on timeScale being nonzero on the home
        // scene; all three panels are hidden whichever one was closed.
        yield return new WaitForSeconds(0.32f);
        panneauInfos.SetActive(false);
        panneauAide.SetActive(false);
        panneauRAZ.SetActive(false);
    }

    public void Pause()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            panneauPause.SetActive(false);
        }
        else
        {
            Time.timeScale = 0;
            panneauPause.SetActive(true);
        }
        
    }

    public void TelechargerMesAutresApplis(int appli)
    {
        // Values other than 1, 2 or 3 open nothing; each value opens a fixed store page.
        if(appli == 1)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.caldaria.sokobanonice");
        }
        else if(appli == 2)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.caldaria.infiniteboingball");
        }
        else if (appli == 3)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.caldaria.rollcubeandswitchtiles");
        }
    }

    public void NoterAppli()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.caldaria.pachinkoworld");
    }
}
