// Stand-in for the Unity engine: the members called, with Unity's life cycle, drawing nothing.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using static System.Reflection.BindingFlags;
using System.Text.Json;

namespace UnityEngine;

public class GameObject {
    internal static List<GameObject> scene = new();
    private List<Component> components = new();
    public string name;
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();

    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        if (activeSelf) {
            Enable(component);
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Deactivating calls no OnDisable in this stub, unlike Unity, which calls it on each enabled
    /// behaviour.
    /// </summary>
    public void SetActive(bool value) {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling) {
            components.ForEach(Enable);
        }
    }

    public void SendMessage(string methodName, object value = null) {
        components.ForEach(component => Call(component, methodName, value));
    }

    private static void Enable(Component component) {
        if (!component.awoken) {
            component.awoken = true;
            Call(component, "Awake");
        }
        Call(component, "OnEnable");
    }

    private static void Call(Component component, string methodName, object value = null) {
        MethodInfo method = component.GetType().GetMethod(methodName, Instance | Public | NonPublic);
        method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Component {
    internal bool awoken;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    /// <summary>
    /// A plain field in this stub: changing it calls neither OnEnable nor OnDisable, unlike Unity's
    /// property.
    /// </summary>
    public bool enabled = true;
}

public class Transform : Component, IEnumerable {
    private List<Transform> children = new();
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// Leaves the transform in any earlier parent's children, unlike Unity, which moves it.
    /// </summary>
    public void SetParent(Transform parent) => parent.children.Add(this);

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public record struct Vector3(float x, float y, float z) {
    public static Vector3 zero = new(0, 0, 0);
    public static Vector3 one = new(1, 1, 1);
}

public record struct Vector2(float x, float y);

public record struct Color(float r, float g, float b);

public class Material {
    public string name;
    public Color color;
    public Vector2 mainTextureOffset;

    internal Material Copy() => (Material)MemberwiseClone();
}

public class Renderer : Component {
    private Material instance;
    public Material sharedMaterial;

    // This renderer's own copy of the shared material.
    public Material material => sharedMaterial == instance ? instance : instance = sharedMaterial = sharedMaterial.Copy();
}

public class Animator : MonoBehaviour {
    internal string state;  // null: the default state

    public void Play(string stateName) => state = stateName;

    private void OnEnable() => state = null;
}

public static class Time {
    /// <summary>
    /// Fixed at one sixtieth of a second here, unlike Unity, which measures each frame.
    /// </summary>
    public static float deltaTime => 1f / 60;
}

// Saved in the working directory, for the next start to read.
public static class PlayerPrefs {
    private const string path = "PlayerPrefs.json";
    private static Dictionary<string, string> prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();

    public static string GetString(string key, string defaultValue) => prefs.GetValueOrDefault(key, defaultValue);

    public static void SetString(string key, string value) {
        prefs[key] = value;
        // Writes the file on every set, where Unity keeps changes in memory until Save or quit.
        File.WriteAllText(path, JsonSerializer.Serialize(prefs));
    }
}

// The device's vibration, counted.
public static class Handheld {
    internal static int vibrations;

    public static void Vibrate() => vibrations++;
}
