//Plain stand-in for the Unity engine, which is not rebuilt: only the members that the game's scripts, the example
//and the tests call. Nothing is drawn; Player plays the open scene; GetComponentInChildren looks at the object alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public struct Vector3 {
    public float x, y, z;
    public static Vector3 zero;
    public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion { public static Quaternion identity; }

public struct Color {
    public float r, g, b, a;
    public static Color white = new Color(1, 1, 1, 1);
    public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

//colour keys spread evenly from 0 to 1
public class Gradient {
    public Color[] colors;
    /// <summary>
    /// Returns the nearest key with no blending, unlike Unity, whose default Gradient blends
    /// between neighbouring keys.
    /// </summary>
    public Color Evaluate (float time) => colors[(int)MathF.Round(Mathf.InverseLerp(0, 1, time) * (colors.Length - 1))];
}

public static class Mathf {
    public static float Round (float f) => MathF.Round(f);
    public static float InverseLerp (float a, float b, float value) => Math.Clamp((value - a) / (b - a), 0, 1);
}

public static class Random {
    static System.Random random = new System.Random();
    public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time { public static float deltaTime; }

//kept in memory
public static class PlayerPrefs {
    static Dictionary<string, float> prefs = new Dictionary<string, float>();
    public static float GetFloat (string key) => prefs.GetValueOrDefault(key);
    public static int GetInt (string key) => (int)GetFloat(key);
    public static void SetFloat (string key, float value) => prefs[key] = value;
    public static void SetInt (string key, int value) => prefs[key] = value;
}

//mousePosition is in screen pixels
public static class Input {
    public static Vector3 mousePosition;
    public static bool buttonDown;
    /// <summary>
    /// The button argument is ignored and one flag serves all buttons, unlike Unity, which tracks
    /// each button.
    /// </summary>
    public static bool GetMouseButton (int button) => buttonDown;
}

public class Object {
    public string name;
    /// <summary>
    /// Only a null check, unlike Unity, which also treats destroyed objects as false.
    /// </summary>
    public static implicit operator bool (Object o) => o != null;

    public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
        // The clone is always active, unlike Unity, where cloning an inactive object gives an
        // inactive clone.
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.transform.position = position;
        original.components.ForEach(c => copy.Add(c.Copy()));
        return copy;
    }
}

public class Transform {
    public Vector3 position, localScale;
    public Transform parent;
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    public Transform transform = new Transform();
    public bool activeSelf = true;

    public GameObject (string name) {
        this.name = name;
        Player.scene.Add(this);
    }

    /// <summary>
    /// Finds inactive objects too, unlike Unity, which finds only active ones.
    /// </summary>
    public static GameObject Find (string name) => Player.scene.Find(o => o.name == name);
    public void SetActive (bool value) => activeSelf = value;
    public T AddComponent<T> () where T : Component, new() => (T)Add(new T());
    public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T> () => GetComponent<T>();

    internal Component Add (Component c) {
        c.gameObject = this;
        components.Add(c);
        // Awake is never sent, and OnEnable is sent even on an inactive object, unlike Unity.
        if (c is MonoBehaviour m) {
            m.started = false;
            m.routines = new List<IEnumerator>();
            m.Send("OnEnable");
        }
        return c;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T> () => gameObject.GetComponent<T>();
    internal virtual Component Copy () => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component {
    internal bool started;
    internal List<IEnumerator> routines;

    public void StartCoroutine (IEnumerator routine) {
        // Yielded values are ignored and a routine resumes every frame, unlike Unity, which
        // honours waits such as WaitForSeconds.
        if (routine.MoveNext()) routines.Add(routine);
    }

    //also where a base class declares the message private
    internal void Send (string message) {
        for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            if (t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is MethodInfo m) {
                m.Invoke(this, null);
                return;
            }
    }
}

//not Unity's API: plays the open scene as Unity's player would
public static class Player {
    public static List<GameObject> scene = new List<GameObject>();

    public static void Frame (float deltaTime) {
        Time.deltaTime = deltaTime;
        MonoBehaviour[] behaviours = scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        foreach (MonoBehaviour m in behaviours) {
            if (!m.started) m.Send("Start");
            m.started = true;
            m.Send("Update");
        }
        foreach (MonoBehaviour m in behaviours) m.routines.RemoveAll(r => !r.MoveNext());
    }
}

//orthographic, filling a screen of pixelWidth by pixelHeight
public class Camera : Component {
    public float orthographicSize = 5;
    public int pixelWidth = 800, pixelHeight = 600;
    public Vector3 ScreenToWorldPoint (Vector3 position) => transform.position + new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, 0) * (2 * orthographicSize / pixelHeight);
}

public class Shader { public static Shader Find (string name) => new Shader(); }

public class Material { public Material (Shader shader) { } }

public class SpriteRenderer : Component { public Color color; }

public class LineRenderer : Component {
    public Material material;
    public float startWidth, endWidth;
    public Color startColor, endColor;
    Vector3[] positions = { };
    public int numPositions { get => positions.Length; set => Array.Resize(ref positions, value); }
    public void SetPosition (int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition (int index) => positions[index];
}
}

namespace UnityEngine.UI {
public class Text : Component {
    public string text;
    public Color color;
}
}

namespace UnityEngine.SceneManagement { }
