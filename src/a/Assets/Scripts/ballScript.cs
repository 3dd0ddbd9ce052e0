/*
 * Tracks the score of the ball the player picked and ends the round. A collision with an object
 * tagged "Clou Bleu" or "Clou Rouge" adds or removes one point. Reaching a "Recipient" adds that
 * container's value and ends the round as a win, and Update ends it as a loss when the rigidbody
 * falls asleep. FinDuJeu stops time, fills the end panel with translated text, and adds the
 * elapsed chrono and the final points to the totals kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Balle : MonoBehaviour {

    private int points;
    /// <summary>
    /// Cleared at the start of every Update, so only the first scoring collision between two frames
    /// counts and any others before the next Update are ignored.
    /// </summary>
    private bool isTouching;
    /// <summary>
    /// Set by the blocked branch of FinDuJeu so the sleeping check in Update does not end the round
    /// again on every later frame.
    /// </summary>
    private bool isBalleBloquee;
    private Rigidbody2D rigidbodyBalle;

    public Text textPoints;
    public GameObject panneauFinDuJeu;
    public int pointsMalus;

    void Start () {

        points = 0;
        // Any value set in the Inspector is overwritten here; afterwards only
        // CollisionAvecRecipient writes it, when an unpicked ball lands first.
        pointsMalus = 0;
        isBalleBloquee = false;
        rigidbodyBalle = GetComponent<Rigidbody2D>();
    }

	void Update () {
        isTouching = false;

        try
        {
            // After a win the Rigidbody2D is destroyed, so this access throws
            // MissingReferenceException; the empty catch swallows it and a finished ball is never
            // reported as blocked.
            if (rigidbodyBalle.IsSleeping() && !isBalleBloquee)
            {
                FinDuJeu("Bloquée");
            }
        }
        catch (MissingReferenceException){}
    }

    void OnCollisionEnter2D(Collision2D objetTouche)
    {

        if (objetTouche.collider.tag.Equals("Clou Bleu") && !isTouching)
        {
            isTouching = true;
            points += 1;
            textPoints.text = Traduction.Get("jeu.points") + " : " + points;
        }

        if (objetTouche.collider.tag.Equals("Clou Rouge") && !isTouching)
        {
            isTouching = true;
            points -= 1;
            textPoints.text = Traduction.Get("jeu.points") + " : " + points;
        }

        if (objetTouche.collider.tag.Equals("Recipient") && !isTouching)
        {
            isTouching = true;
            // Removing the body and collider leaves the ball where it is and stops further
            // collisions.
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<Collider2D>());
            // Example: with 3 points and a container worth 100, points becomes 103 here, before
            // FinDuJeu subtracts the malus.
            points += objetTouche.gameObject.GetComponent<PointsRecipient>().getPoints();
            textPoints.text = Traduction.Get("jeu.points") + " : " + points;
            FinDuJeu("Gagné");
        }
    }

    public void FinDuJeu(string casFinDuJeu)
    {
        // With timeScale at 0, physics stops and Time.deltaTime is 0, so
        // NouvellePartieAleatoire.tempsChrono stops growing.
        Time.timeScale = 0;
        panneauFinDuJeu.SetActive(true);
        // Play time is added whatever the outcome.
        PlayerPrefs.SetFloat("Total Temps", PlayerPrefs.GetFloat("Total Temps", 0) + NouvellePartieAleatoire.tempsChrono);

        if (casFinDuJeu.Equals("Gagné"))
        {
            // Example: 103 points with a malus of 10 shows and saves 93.
            points -= pointsMalus;
            GameObject.Find("Fin Titre").GetComponent<Text>().text = Traduction.Get("jeu.gagne");
            string scoreMalus = string.Empty;
            if(pointsMalus != 0)
            {
                scoreMalus = Traduction.Get("jeu.fin.gagne0") + pointsMalus + Traduction.Get("jeu.fin.gagne00") + "\n";
            }
            GameObject.Find("Fin Sous Titre").GetComponent<Text>().text = scoreMalus + Traduction.Get("jeu.fin.gagne") + points;
        } else if (casFinDuJeu.Equals("Trou"))
        {
            // A hole costs 20 points, so the saved total can go down, e.g. 2 points adds -18 to
            // "Total Points".
            points -= 20;
            GameObject.Find("Fin Titre").GetComponent<Text>().text = Traduction.Get("jeu.perdu");
            GameObject.Find("Fin Sous Titre").GetComponent<Text>().text = Traduction.Get("jeu.fin.trou");
        }
        else
        {
            // Any other string, including "Bloquée" from Update, is handled as a stuck ball.
            points -= 20;
            isBalleBloquee = true;
            GameObject.Find("Fin Titre").GetComponent<Text>().text = Traduction.Get("jeu.perdu");
            GameObject.Find("Fin Sous Titre").GetComponent<Text>().text = Traduction.Get("jeu.fin.ballebloquee");
        }

        PlayerPrefs.SetInt("Total Points", PlayerPrefs.GetInt("Total Points", 0) + points);
        PlayerPrefs.Save();
    }
}
