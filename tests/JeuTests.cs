/*
 * Plays the game's behaviours through the example's scenes and typed commands, then checks the
 * objects shown, their texts, the time scale and the saved totals. Engine state is static, so
 * tests run one at a time, and the constructor resets prefs, time scale, screen, random seed and
 * language before each one. Partie loads the board, lets 20 frames pass and picks the red ball,
 * which is where the scoring tests start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Un test par job de ../shared/jobs.md, par les scènes et les commandes de l'exemple.
public class JeuTests
{
    static int quitte;
    /// <summary>
    /// Counts quitting events across all tests; each test compares the count before and after.
    /// </summary>
    static JeuTests() => Application.quitting += () => quitte++;

    public JeuTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Screen.SetResolution(1080, 1920, true);
        // A fixed seed makes the sequence of boards repeat from one run to the next.
        Random.InitState(7);
        // Forces English whatever the machine's language, so the expected texts match.
        Traduction.ChargeFichier(Traduction.langue = "English");
    }

    static void C(string commande) => Scenes.Commande(commande);
    static string Texte(string nom) => GameObject.Find(nom).GetComponent<Text>().text;
    static bool Actif(string nom) => GameObject.Find(nom) != null;
    static string Drapeau() => GameObject.Find("Drapeau").GetComponent<Image>().sprite.name;
    static int Total() => PlayerPrefs.GetInt("Total Points", 0);

    static void Partie()
    {
        Scenes.Charge("Pachinko Alleatoire");
        C("attendre 0.4");
        C("clic \"Balle Rouge\"");
    }

    [Theory]
    [InlineData(5, "05 sec")]
    [InlineData(125, "2 min 05 sec")]
    [InlineData(3605, "1 h 05 sec")]
    public void Totaux(float temps, string affiche)
    {
        PlayerPrefs.SetFloat("Total Temps", temps);
        PlayerPrefs.SetInt("Total Points", 42);
        Scenes.Charge("Acceuil");
        // Seconds show as two digits, and larger units appear only when they are not zero: 125
        // gives 2 min 05 sec, and 3605 gives 1 h 05 sec with no minutes.
        Assert.Equal("Total time played: " + affiche + "\nTotal points: 42", Texte("Scores"));
    }

    [Theory]
    [InlineData("Infos", "echap", 42)]
    [InlineData("Aide", "bouton Boutons FermePanneau", 42)]
    [InlineData("RAZ", "bouton Scores RAZ", 0)]
    public void Panneaux_EtRAZ(string panneau, string ferme, int total)
    {
        PlayerPrefs.SetInt("Total Points", 42);
        Scenes.Charge("Acceuil");
        C("bouton Boutons OuvrePanneau " + panneau);
        Assert.True(Actif("Panneau " + panneau));
        C(ferme);
        // Closing clears the animator's bool at once, but the panel stays active until the 20
        // frames below have passed.
        Assert.False(GameObject.Find("Panneau " + panneau).GetComponent<Animator>().GetBool("OuvrePanneau"));
        C("attendre 0.4");
        Assert.False(Actif("Panneau " + panneau));
        Assert.EndsWith("points: " + total, Texte("Scores"));
        Assert.Equal(total, Total());
    }

    [Fact]
    public void Liens_QuitterEtEchapSansPanneau()
    {
        Scenes.Charge("Acceuil");
        var sortie = new StringWriter();
        // Console output is captured to read the lines printed by OpenURL; the text after each id
        // prefix, up to the end of its line, is joined in the order printed.
        System.Console.SetOut(sortie);
        for (int n = 1; n <= 4; n++) C("bouton Boutons TelechargerMesAutresApplis " + n);
        C("bouton Boutons NoterAppli");
        Assert.Equal("sokobanonice infiniteboingball rollcubeandswitchtiles pachinkoworld",
            string.Join(" ", sortie.ToString().Split("id=com.caldaria.").Skip(1).Select(l => l.Split('\n')[0])));
        int avant = quitte;
        C("bouton Boutons Quitter");
        C("echap");
        // Quitter and echap with no panel open each raise quitting once, hence two more.
        Assert.Equal(avant + 2, quitte);
    }

    [Fact]
    public void Langue_EtLangueSansFichier()
    {
        Scenes.Charge("Acceuil");
        Assert.Equal("English", Drapeau());
        C("bouton Drapeau OuvrePanneauChoixLangue");
        Assert.True(Actif("Panneau Choix Langue"));
        C("bouton Drapeau ChangeLangue French");
        Assert.Equal("French", Drapeau());
        Assert.StartsWith("Durée totale de jeu : 00 sec", Texte("Scores"));
        C("bouton Drapeau ChangeLangue German");
        // For German, the flag and the texts come back to English.
        Assert.Equal("English", Drapeau());
        Assert.StartsWith("Total time played: ", Texte("Scores"));
    }

    [Fact]
    public void NouvellePartie()
    {
        Scenes.Charge("Acceuil");
        C("bouton Boutons JeuPachinkoAlleatoire");
        // Build index 1 is the second scene the example registers.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Balle").Length);
    }

    [Theory]
    [InlineData(1200, 40)]
    [InlineData(1100, 30)]
    [InlineData(1000, 20)]
    public void Plateau_SelonLaHauteurDeLEcran(int hauteur, int tailleMax)
    {
        Screen.SetResolution(1080, hauteur, true);
        var tailles = new System.Collections.Generic.SortedSet<float>();
        for (int i = 0; i < 40; i++)
        {
            Scenes.Charge("Pachinko Alleatoire");
            // x is 0.6 of the camera's size. For size 20 that means 16 recipients, 13 nails in the
            // bottom row, the left edge at -12 and the right edge 40 high.
            float taille = Camera.main.orthographicSize, x = 0.6f * taille;
            tailles.Add(taille);
            Assert.Equal(0.8f * taille, GameObject.FindGameObjectsWithTag("Recipient").Length, 3);
            var clous = GameObject.FindGameObjectsWithTag("Clou Bleu").Concat(GameObject.FindGameObjectsWithTag("Clou Rouge"));
            float bas = clous.Min(c => c.transform.position.y);
            Assert.Equal(x + 1, clous.Count(c => c.transform.position.y < bas + 1), 3);
            Assert.InRange(GameObject.Find("Balle Jaune").transform.position.x, 0, x);
            Assert.Equal(-x, GameObject.Find("Bord Gauche").transform.position.x, 3);
            Assert.Equal(2 * taille, GameObject.Find("Bord Droit").transform.localScale.y);
        }
        // Over 40 loads, every size from 10 up to the maximum in steps of 5 appears: for 1200 px,
        // Range(2, 7) times 5 gives 10 to 40.
        Assert.Equal(Enumerable.Range(2, tailleMax / 5 - 1).Select(n => n * 5f), tailles);
        C("attendre 0.4");
        // With no ball chosen, the time scale has dropped to 0 after 20 frames.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BarresPivot_TournentPendantLeJeuSeulement()
    {
        Scenes.Charge("Pachinko Alleatoire");
        C("attendre 0.4");
        var barres = GameObject.FindObjectsOfType<BarrePivotRotation>();
        var angles = barres.Select(b => b.transform.eulerAngles.z).ToArray();
        C("attendre 0.5");
        C("clic \"Balle Rouge\"");
        C("attendre 1");
        C("bouton Boutons Pause");
        C("attendre 1");
        Assert.NotEmpty(barres);
        for (int i = 0; i < barres.Length; i++)
        {
            Assert.Equal(200, System.Math.Abs(barres[i].speed));
            // Time stays stopped before the click, so the change covers one second of play: each
            // bar turns by its speed, 200 or -200 degrees, and the second spent paused adds
            // nothing.
            Assert.Equal(barres[i].speed, barres[i].transform.eulerAngles.z - angles[i], 1);
        }
    }

    [Fact]
    public void ChoixBalle_ClicSurUneBalleSeulement()
    {
        Scenes.Charge("Pachinko Alleatoire");
        C("attendre 0.4");
        C("clic \"Clou Bleu(Clone)\"");
        // Clicking a nail leaves the colour dialog open; only clicking a ball ends the choice.
        Assert.True(Actif("Boite Dialog Choix Couleur Balle"));
        C("clic \"Balle Verte\"");
        Assert.Equal("Balle Verte", GameObject.FindGameObjectWithTag("Balle Choisie").name);
        Assert.Equal(3, GameObject.FindObjectsOfType<CollisionAvecRecipient>().Length);
        Assert.False(Actif("Boite Dialog Choix Couleur Balle") || Actif("SCRIPT Choix Balle"));
        Assert.True(Actif("Bouton Pause"));
        Assert.Equal(new Color(0, 1, 0, 1), GameObject.Find("Indicateur Balle").GetComponent<Image>().color);
    }

    [Fact]
    public void Score_ClousPuisRecipient()
    {
        Partie();
        C("contact \"Balle Rouge\" \"Clou Bleu(Clone)\"");
        Assert.Equal("Points : 1", Texte("Points"));
        C("contact \"Balle Rouge\" \"Clou Rouge(Clone)\"");
        Assert.Equal("Points : 0", Texte("Points"));
        C("contact \"Balle Rouge\" \"Recipient 10(Clone)\"");
        Assert.Equal("You win!", Texte("Fin Titre"));
        Assert.Equal("Score: 10", Texte("Fin Sous Titre"));
    }

    [Fact]
    public void Malus_DeLaPremiereAutreBalleSeulement()
    {
        Partie();
        C("contact \"Balle Verte\" \"Recipient 10(Clone)\"");
        C("contact \"Balle Jaune\" \"Recipient 100(Clone)\"");
        C("contact \"Balle Rouge\" \"Recipient 1(Clone)\"");
        // Only the first other ball to reach a recipient costs its value: green in 10 gives -10,
        // yellow in 100 costs nothing, then red in 1 scores 1 - 10 = -9.
        Assert.Equal("Malus: -10 points\nScore: -9", Texte("Fin Sous Titre"));
        Assert.Equal(-9, Total());
    }

    [Fact]
    public void Trou_DetruitLaBalle_PerduPourLaBalleChoisie()
    {
        Partie();
        // A hole destroys another ball and leaves an explosion clone without ending the game; the
        // chosen ball falling in a hole ends it at -20.
        C("contact \"Balle Verte\" \"Trou(Clone)\"");
        Assert.False(Actif("Balle Verte"));
        Assert.True(Actif("Explosion(Clone)"));
        Assert.False(Actif("Panneau Fin"));
        C("contact \"Balle Rouge\" \"Trou(Clone)\"");
        Assert.Equal("The ball fell into a hole: -20 points", Texte("Fin Sous Titre"));
        Assert.Equal(-20, Total());
    }

    [Fact]
    public void BalleBloquee_Perdu()
    {
        Partie();
        C("bloque \"Balle Rouge\"");
        // A chosen ball put to sleep counts as stuck and ends the game at -20.
        Assert.Equal("The ball is stuck: -20 points", Texte("Fin Sous Titre"));
        Assert.Equal(-20, Total());
    }

    [Fact]
    public void TotauxEnregistres_RetourAcceuil()
    {
        Partie();
        // 50 frames of play are saved as 01 sec on the way home.
        C("attendre 1");
        C("contact \"Balle Rouge\" \"Recipient 100(Clone)\"");
        C("bouton Boutons RetourAcceuil");
        Assert.Equal("Total time played: 01 sec\nTotal points: 100", Texte("Scores"));
    }

    [Fact]
    public void Pause_PuisEchapRetourAcceuilMoins50()
    {
        Partie();
        C("echap");
        Assert.True(Actif("Panneau Pause"));
        C("bouton Boutons Pause");
        Assert.False(Actif("Panneau Pause"));
        C("echap");
        C("echap");
        Assert.Equal("Acceuil", SceneManager.GetActiveScene().name);
        // Leaving an unfinished game with echap costs 50 points; after a finished game, echap goes
        // home and keeps the score, so -50 + 10 = -40.
        Assert.Equal(-50, Total());
        Partie();
        C("contact \"Balle Rouge\" \"Recipient 10(Clone)\"");
        C("echap");
        Assert.Equal("Acceuil", SceneManager.GetActiveScene().name);
        Assert.Equal(-40, Total());
    }
}
