/*
 * Reads a language's key=value text from Resources/Langues, falling back to English, either when
 * asked or on the first Get if nothing is loaded yet, and returns the text stored for a key.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Traduction {

    public static string langue = Application.systemLanguage.ToString();
    static Dictionary<string, string> textes;

    // Charge le fichier de la langue (Resources/Langues), l'anglais si la langue n'en a pas
    public static void ChargeFichier(string langue)
    {
        TextAsset fichier = Resources.Load<TextAsset>("Langues/" + langue);
        if (fichier == null)
        {
            fichier = Resources.Load<TextAsset>("Langues/English");
        }

        textes = new Dictionary<string, string>();
        foreach (string ligne in fichier.text.Split('\n'))
        {
            int egal = ligne.IndexOf('=');
            if (egal > 0)
            {
                // Only the first = splits the line, so a value may itself hold =; a repeated key
                // keeps its last value, and the \r of Windows line ends is dropped.
                textes[ligne.Substring(0, egal)] = ligne.Substring(egal + 1).TrimEnd('\r');
            }
        }
    }

    public static string Get(string cle)
    {
        if (textes == null)
        {
            ChargeFichier(langue);
        }
        return textes[cle];
    }
}
