// L'exemple qui joue le rôle de Unity : il construit les deux scènes en code, avec les champs que
// l'éditeur relierait, lit les commandes tapées (clics, touches, boutons, contacts de la physique),
// fait tourner une frame de 0,02 s après chacune et affiche l'écran. Les tests utilisent ces scènes.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Two arguments, width then height in pixels (for example 1080 1200), set the screen before the
// first scene is built; a word that is not a whole number makes int.Parse throw.
if (args.Length == 2)
{
    Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
}
bool quitte = false;
// Quit, whether from a game button, echap or the end of input, raises quitting; the flag stops the
// loop so no screen is printed after it, and Quit is not called a second time below.
Application.quitting += () => quitte = true;

// The first use of Scenes runs its static constructor, which registers Acceuil then Pachinko
// Alleatoire, so they get build indices 0 and 1.
Scenes.Charge("Acceuil");
Console.WriteLine(Scenes.Ecran());
string ligne;
while (!quitte && (ligne = Console.ReadLine()) != null)
{
    Scenes.Commande(ligne);
    if (!quitte) Console.WriteLine(Scenes.Ecran());
}
if (!quitte)
{
    Application.Quit();
}

public static class Scenes
{
    public const float Frame = 0.02f;

    static Scenes()
    {
        SceneManager.Register("Acceuil", Acceuil);
        SceneManager.Register("Pachinko Alleatoire", PachinkoAlleatoire);
    }

    public static void Charge(string nom)
    {
        SceneManager.LoadScene(nom);
        // One frame right after building runs Awake and Start of the new behaviours, so the
        // printed screen and the next command see their setup.
        MonoBehaviour.Frame(Frame);
    }

    static GameObject Objet(string nom, string tag = "Untagged", bool actif = true)
    {
        var o = new GameObject(nom) { tag = tag };
        o.SetActive(actif);
        return o;
    }

    static GameObject Panneau(string nom)
    {
        var p = Objet(nom, actif: false);
        // Le contrôleur de l'animateur ouvre le panneau par défaut
        p.AddComponent<Animator>().SetBool("OuvrePanneau", true);
        return p;
    }

    static Text Texte(string nom, GameObject parent = null)
    {
        var o = Objet(nom);
        // With a parent, the object counts as active only while the parent is (activeInHierarchy),
        // so the end texts stay hidden along with their panel.
        o.transform.SetParent(parent?.transform);
        return o.AddComponent<Text>();
    }

    static GameObject Prefab(string nom, string tag = "Untagged")
    {
        // A prefab stays out of the scene list, so Find and Ecran never see it; the tag and
        // collider set here are copied into each clone, which shows as the name followed by
        // (Clone).
        var p = GameObject.Prefab(nom);
        p.tag = tag;
        p.AddComponent<Collider2D>();
        return p;
    }

    static GameObject Recipient(int points)
    {
        var r = Prefab("Recipient " + points, "Recipient");
        r.AddComponent<PointsRecipient>().points = points;
        return r;
    }

    static void Acceuil()
    {
        GameObject infos = Panneau("Panneau Infos"), aide = Panneau("Panneau Aide"), raz = Panneau("Panneau RAZ");
        var boutons = Objet("Boutons").AddComponent<Boutons>();
        boutons.panneauInfos = infos;
        boutons.panneauAide = aide;
        boutons.panneauRAZ = raz;
        boutons.animPanneauInfos = infos.GetComponent<Animator>();
        boutons.animPanneauAide = aide.GetComponent<Animator>();
        boutons.animPanneauRAZ = raz.GetComponent<Animator>();

        var scores = Texte("Scores").gameObject.AddComponent<TexteScoresTotal>();
        scores.panneauRAZ = raz;
        scores.animPanneauRAZ = raz.GetComponent<Animator>();

        var drapeau = Objet("Drapeau");
        drapeau.AddComponent<Image>();
        var choix = drapeau.AddComponent<ChoixLangue>();
        choix.panneauChoixLangue = Objet("Panneau Choix Langue", actif: false);
        // One sprite per language, named after it; Ecran prints the sprite's name for the flag's
        // image.
        choix.listeDrapeau = new[] { "French", "English", "Spanish", "Dutch", "Italian", "Russian", "Japanese" }
            .Select(langue => new Sprite { name = langue }).ToArray();
    }

    static void PachinkoAlleatoire()
    {
        Objet("Main Camera", "MainCamera").AddComponent<Camera>();
        Objet("Boutons").AddComponent<Boutons>().panneauPause = Objet("Panneau Pause", actif: false);

        var partie = Objet("Nouvelle Partie").AddComponent<NouvellePartieAleatoire>();
        partie.go_clouBleu = Prefab("Clou Bleu", "Clou Bleu");
        partie.go_clouRouge = Prefab("Clou Rouge", "Clou Rouge");
        partie.go_barrePivot = Prefab("Barre Pivot");
        partie.go_barrePivot.AddComponent<BarrePivotRotation>();
        partie.go_trou = Prefab("Trou");
        partie.go_trou.AddComponent<CollisionAvecTrou>().particleExplosionBalle = GameObject.Prefab("Explosion").AddComponent<ParticleSystem>();
        partie.go_recipient_1pts = Recipient(1);
        partie.go_recipient_10pts = Recipient(10);
        partie.go_recipient_100pts = Recipient(100);

        var bords = Objet("Bords").AddComponent<RedimensionneBords>();
        bords.bordGauche = Objet("Bord Gauche");
        bords.bordDroit = Objet("Bord Droit");
        bords.bordHaut = Objet("Bord Haut");

        var points = Texte("Points");
        var fin = Objet("Panneau Fin", actif: false);
        Texte("Fin Titre", fin);
        Texte("Fin Sous Titre", fin);
        // Four balls tagged Balle, all sharing one Points text and one end panel.
        foreach (var (nom, couleur) in new[] { ("Balle Rouge", new Color(1, 0, 0, 1)), ("Balle Verte", new Color(0, 1, 0, 1)),
            ("Balle Bleue", new Color(0, 0, 1, 1)), ("Balle Jaune", new Color(1, 1, 0, 1)) })
        {
            var balle = Objet(nom, "Balle");
            balle.AddComponent<Rigidbody2D>();
            balle.AddComponent<Collider2D>();
            balle.AddComponent<SpriteRenderer>().color = couleur;
            var script = balle.AddComponent<Balle>();
            script.textPoints = points;
            script.panneauFinDuJeu = fin;
        }

        var choix = Objet("SCRIPT Choix Balle").AddComponent<ClickSurBalle_ChoixBalle>();
        choix.boutonPause = Objet("Bouton Pause", actif: false);
        choix.indicateurCouleurBalleChoisie = Objet("Indicateur Balle", actif: false);
        choix.indicateurCouleurBalleChoisie.AddComponent<Image>();
        Objet("Boite Dialog Choix Couleur Balle");
    }

    static GameObject Trouve(string[] mots, int i)
    {
        // A missing word gives null from ElementAtOrDefault; an unknown name prints a message, and
        // the null return makes Commande stop without running a frame.
        var objet = GameObject.Find(mots.ElementAtOrDefault(i) ?? "");
        if (objet == null) Console.WriteLine("Objet inconnu : " + mots.ElementAtOrDefault(i));
        return objet;
    }

    // Une commande tapée, puis une frame (ou les frames de « attendre »)
    public static void Commande(string ligne)
    {
        // Splits on spaces but keeps a quoted name whole, without its quotes: contact "Balle
        // Rouge" "Trou(Clone)" gives contact, Balle Rouge and Trou(Clone).
        var mots = Regex.Matches(ligne, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (mots.Length == 0) return;
        GameObject a = null, b = null;
        // clic, bouton, contact and bloque need an object named in the second word, and contact
        // needs a second one in the third.
        if (new[] { "clic", "bouton", "contact", "bloque" }.Contains(mots[0]) && (a = Trouve(mots, 1)) == null) return;
        if (mots[0] == "contact" && (b = Trouve(mots, 2)) == null) return;
        Action physique = null;

        switch (mots[0])
        {
            case "clic":
                // The click lands on the object's screen point: with the camera at the origin,
                // size 5 and a 1920 px high screen, the scale is 192 px per unit, so world (1, 0)
                // becomes (732, 960).
                Input.Click(Camera.main.WorldToScreenPoint(a.transform.position));
                break;
            case "echap":
                Input.PressKey(KeyCode.Escape);
                break;
            case "bouton":
                // The optional fourth word becomes the method's argument: an int if it parses,
                // otherwise the text, and null if absent; ChangeLangue French passes "French",
                // while TelechargerMesAutresApplis 2 passes 2.
                object argument = mots.Length < 4 ? null : int.TryParse(mots[3], out int nombre) ? nombre : mots[3];
                a.SendMessage(mots.ElementAtOrDefault(2) ?? "", argument);
                break;
            case "contact":
                // The contact is handed to Frame, which runs it after Awake and Start and skips it
                // while timeScale is 0; each object receives the other one, and b is tested again
                // because a's handler may destroy it.
                physique = () =>
                {
                    a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b.GetComponent<Collider2D>(), gameObject = b });
                    if (b) b.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a.GetComponent<Collider2D>(), gameObject = a });
                };
                break;
            case "bloque":
                // bloque only marks the ball's body as asleep; the game notices it through
                // IsSleeping during the frame.
                physique = () => a.GetComponent<Rigidbody2D>()?.Sleep();
                break;
            case "attendre":
                // Seconds are read with a dot whatever the culture, and unreadable text leaves 0,
                // which runs no frame; 0.4 gives Math.Round(0.4 / 0.02) = 20 frames, with no extra
                // frame after them.
                double.TryParse(mots.ElementAtOrDefault(1), NumberStyles.Float, CultureInfo.InvariantCulture, out double secondes);
                for (int i = 0; i < Math.Round(secondes / Frame); i++) MonoBehaviour.Frame(Frame);
                return;
            default:
                Console.WriteLine("Commande inconnue : " + mots[0]);
                return;
        }
        MonoBehaviour.Frame(Frame, physique);
    }

    // Chaque objet actif de la scène, les clones groupés par nom avec leur nombre
    public static string Ecran()
    {
        // Only active scene objects are listed, in creation order and grouped by name, so many
        // nail clones make a single line such as Clou Bleu(Clone) x40, showing the first one's
        // text, image or camera size.
        var lignes = GameObject.FindObjectsOfType<GameObject>().GroupBy(o => o.name).Select(g =>
        {
            var o = g.First();
            string ligne = "  " + g.Key + (g.Count() > 1 ? " x" + g.Count() : "");
            if (o.GetComponent<Text>() is Text texte) ligne += " : " + texte.text.Replace("\n", " | ");
            if (o.GetComponent<Image>() is Image image) ligne += " : " + (image.sprite ? image.sprite.name : image.color.ToString());
            if (o.GetComponent<Camera>() is Camera camera) ligne += " : taille " + camera.orthographicSize;
            return ligne;
        });
        // The header adds (pause) while timeScale is 0.
        return "== " + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " (pause)" : "") + "\n" + string.Join("\n", lignes);
    }
}
