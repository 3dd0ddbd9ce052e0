// Plain stand-in for the Unity engine, written for this game: not Unity's code.
// Only the members that the game's scripts, its example and its tests call. No physics and no
// renderer: the example plays the player's part (scenes, frames, input, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool detruit;

    public static implicit operator bool(Object o) => o != null && !o.detruit;

    /// <summary>
    /// Removal happens at once here, with the object leaving the scene list immediately, whereas
    /// Unity destroys at the end of the frame; a destroyed parent also leaves its children alive
    /// here, unlike Unity.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is GameObject go)
        {
            GameObject.scene.Remove(go);
            go.composants.ForEach(c => c.detruit = true);
        }
        else if (o is Component c) c.gameObject.composants.Remove(c);
        if (o != null) o.detruit = true;
    }

    // A live copy in the scene, named "<name>(Clone)", with copies of the components and their fields.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Only the given object's own components are copied, with no child objects, unlike Unity,
        // which clones the whole hierarchy; MemberwiseClone copies fields shallowly, so references
        // to the source's own components are not redirected to the clone as Unity does.
        var source = original as GameObject ?? (original as Component).gameObject;
        var copie = new GameObject(source.name + "(Clone)") { tag = source.tag, actif = source.actif };
        copie.composants.Clear();
        foreach (var c in source.composants)
        {
            var k = (Component)c.MemberwiseClone();
            k.gameObject = copie;
            k.eveille = k.demarre = false;
            copie.composants.Add(k);
        }
        copie.transform = copie.GetComponent<Transform>();
        copie.transform.position = position;
        return original is GameObject ? copie as T : copie.composants[source.composants.IndexOf(original as Component)] as T;
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.Actifs().SelectMany(o => o.composants.Prepend<Object>(o)).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new();
    internal List<Component> composants = new();
    internal bool actif = true;
    public string tag = "Untagged";
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    // For the example: an object kept out of the scene, to be copied by Instantiate.
    public static GameObject Prefab(string name)
    {
        var p = new GameObject(name);
        scene.Remove(p);
        return p;
    }

    public bool activeInHierarchy => actif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => actif = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        composants.Add(c);
        return c;
    }

    public T GetComponent<T>() => composants.OfType<T>().FirstOrDefault();

    // Calls that method, public or private, on each behaviour of the object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var b in composants.OfType<MonoBehaviour>().ToArray()) b.Appelle(methodName, value);
    }

    internal static IEnumerable<GameObject> Actifs() => scene.Where(o => o.activeInHierarchy);
    public static GameObject Find(string name) => Actifs().FirstOrDefault(o => o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Actifs().FirstOrDefault(o => o.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Actifs().Where(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool eveille, demarre;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    static List<(MonoBehaviour b, IEnumerator e)> routines = new();

    // Runs the routine to its first yield; Frame resumes it.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((this, routine));
    }

    internal void Appelle(string methode, object valeur = null)
    {
        var m = GetType().GetMethod(methode, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null || !this) return;
        try { m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { valeur }); }
        catch (Exception e) { Console.Error.WriteLine((e.InnerException ?? e).Message); }
    }

    // One frame of that length: Awake, Start, the physics' reports (not while timeScale is 0),
    // Update of the active behaviours, then the coroutines.
    public static void Frame(float seconds, Action physics = null)
    {
        Time.deltaTime = seconds * Time.timeScale;
        MonoBehaviour[] Actifs() => FindObjectsOfType<MonoBehaviour>();
        // Awake waits for the next Frame here, while Unity calls it as soon as an active object is
        // created or instantiated.
        foreach (var b in Actifs()) if (!b.eveille) { b.eveille = true; b.Appelle("Awake"); }
        foreach (var b in Actifs()) if (!b.demarre) { b.demarre = true; b.Appelle("Start"); }
        if (Time.timeScale > 0) physics?.Invoke();
        foreach (var b in Actifs()) if (b.demarre && b.gameObject.activeInHierarchy) b.Appelle("Update");
        foreach (var (b, e) in routines.ToArray())
        {
            // A coroutine keeps running while its object is inactive, since only destruction stops
            // it here; Unity stops an object's coroutines when the object is deactivated.
            if (b && e.Current is WaitForSeconds w && (w.reste -= Time.deltaTime) > 0) continue;
            if (!b || !e.MoveNext()) routines.Remove((b, e));
        }
        Input.FinDeFrame();
    }
}

public class Transform : Component
{
    public Vector3 position, localScale = new Vector3(1, 1, 1), eulerAngles;
    public Transform parent;
    public void SetParent(Transform p) => parent = p;
    public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
}

public class Rigidbody2D : Component
{
    bool dort;
    public bool IsSleeping() => detruit ? throw new MissingReferenceException("The Rigidbody2D has been destroyed.") : dort;
    /// <summary>
    /// A body put to sleep here stays asleep for good; in Unity, a contact or a force wakes it.
    /// </summary>
    public void Sleep() => dort = true;
}

public class Collider2D : Component { }
public class Collision2D { public Collider2D collider; public GameObject gameObject; }
public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
public class Animator : Component
{
    Dictionary<string, bool> valeurs = new();
    public void SetBool(string name, bool value) => valeurs[name] = value;
    public bool GetBool(string name) => valeurs.GetValueOrDefault(name);
}
public class ParticleSystem : Component { }
public class Sprite : Object { }
public class SpriteRenderer : Component { public Color color; }
public class TextAsset : Object { public string text; public TextAsset(string text) { this.text = text; } }
public class WaitForSeconds { internal float reste; public WaitForSeconds(float seconds) { reste = seconds; } }

public static class Physics2D
{
    // The nearest live collider whose object lies within 0.5 world units of the point.
    public static Collider2D OverlapPoint(Vector2 point)
    {
        float Distance(Collider2D c) => (c.transform.position - point).magnitude;
        return Object.FindObjectsOfType<Collider2D>().OrderBy(Distance).FirstOrDefault(c => Distance(c) <= 0.5f);
    }
}

public class Camera : Component
{
    public float orthographicSize = 5;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    float Echelle => 2 * orthographicSize / Screen.height;
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * Echelle;
    public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + (p - transform.position) * (1 / Echelle);
}

public static class Screen
{
    /// <summary>
    /// The size stays 1080 by 1920 until SetResolution is called, and that call ignores its
    /// fullscreen flag; Unity reports the real screen.
    /// </summary>
    public static int width = 1080, height = 1920, sleepTimeout;
    public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
}
public static class SleepTimeout { public const int NeverSleep = -1; }
public static class Time { public static float timeScale = 1, deltaTime; }
public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }

public static class Random
{
    static System.Random r = new System.Random();
    public static void InitState(int seed) => r = new System.Random(seed);
    public static int Range(int min, int max) => r.Next(min, max);
    public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
    public static float value => (float)r.NextDouble();
    public static Vector3 insideUnitSphere
    {
        get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1); return v; }
    }
}

// Kept in memory, written by Save to a file beside the running program, read back at the next start.
public static class PlayerPrefs
{
    static readonly string fichier = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static Dictionary<string, object> valeurs = File.Exists(fichier) ? File.ReadAllLines(fichier).Select(l => l.Split('\t'))
        .ToDictionary(l => l[0], l => l[1] == "i" ? int.Parse(l[2]) : (object)float.Parse(l[2], CultureInfo.InvariantCulture)) : new Dictionary<string, object>();

    public static float GetFloat(string key, float defaultValue) => valeurs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static int GetInt(string key, int defaultValue) => valeurs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static void SetFloat(string key, float value) => valeurs[key] = value;
    public static void SetInt(string key, int value) => valeurs[key] = value;
    public static void DeleteAll() => valeurs.Clear();
    public static void Save() => File.WriteAllLines(fichier, valeurs.Select(p =>
        p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
}

public static class Application
{
    public static event Action quitting;
    public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
        : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    public static SystemLanguage systemLanguage =>
        Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
    /// <summary>
    /// Nothing closes here: prefs are saved, quitting is raised and the program carries on, whereas
    /// Unity's player would end.
    /// </summary>
    public static void Quit() { PlayerPrefs.Save(); quitting?.Invoke(); }
    // No browser here: the address is printed.
    public static void OpenURL(string url) => Console.WriteLine("OpenURL : " + url);
}
public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android }
public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
    Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
    Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
    Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

// Keys and clicks that the example presses hold for one frame. No touch screen here.
public static class Input
{
    static KeyCode? touche;
    static bool clic;
    public static Vector3 mousePosition;
    public static int touchCount => 0;
    public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    public static bool GetKeyDown(KeyCode key) => touche == key;
    public static bool GetMouseButtonDown(int button) => button == 0 && clic;
    public static void PressKey(KeyCode key) => touche = key;
    public static void Click(Vector3 position) { clic = true; mousePosition = position; }
    internal static void FinDeFrame() { touche = null; clic = false; }
}
public struct Touch { public TouchPhase phase; public Vector2 position; }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum KeyCode { Escape }

public static class Resources
{
    // The text of Resources/<path>.txt beside the running program, or null.
    public static T Load<T>(string path) where T : Object
    {
        var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) as T : null;
    }
}

public record struct Color(float r, float g, float b, float a);
public struct Quaternion { public static Quaternion identity; }
public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}
public record struct Vector3(float x, float y, float z)
{
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
}
