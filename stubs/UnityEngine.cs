// Stand-in for the Unity engine, which can't be had here: only the members that the scripts, the example
// and the tests call. Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
}

public class GameObject
{
    public string name;
    public readonly Transform transform;
    public bool activeSelf { get; private set; } = true;
    readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            MonoBehaviour.scene.Add(behaviour);
        }
        return component;
    }

    public T GetComponent<T>() where T : Component => components.Find(component => component is T) as T;
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    readonly List<Transform> children = new();
    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// This stub only appends to the new parent's list: it never removes the transform from an
    /// earlier parent and keeps no parent link, unlike Unity, which moves the child.
    /// </summary>
    public void SetParent(Transform parent) => parent.children.Add(this);
}

public class MonoBehaviour : Component
{
    // The behaviours of the open scene, in the order they were added; Application.LoadLevel starts a new one.
    internal static List<MonoBehaviour> scene = new();
    readonly List<IEnumerator> coroutines = new();
    bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add(routine);
        }
    }

    public void StopCoroutine(IEnumerator routine) => coroutines.Remove(routine);

    // Runs one frame of deltaTime seconds for the open scene, as Unity's player loop does.
    public static void RunFrame(float deltaTime)
    {
        Time.time += deltaTime * Time.timeScale;
        List<MonoBehaviour> current = scene;
        for (int i = 0; i < current.Count && current == scene; i++)
        {
            MonoBehaviour behaviour = current[i];
            if (!behaviour.gameObject.activeSelf)
            {
                continue;
            }
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Call("Awake");
                behaviour.Call("Start");
            }
            behaviour.Call("Update");
            foreach (IEnumerator routine in behaviour.coroutines.ToArray())
            {
                bool waiting = routine.Current is WaitForSeconds wait && Time.time < wait.end;
                if (current == scene && !waiting && !routine.MoveNext())
                {
                    behaviour.coroutines.Remove(routine);
                }
            }
        }
    }

    void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class WaitForSeconds
{
    internal readonly float end;

    public WaitForSeconds(float seconds) => end = Time.time + seconds;
}

public static class Time
{
    // Game time in seconds: each frame adds its time times timeScale.
    public static float time;
    public static float timeScale = 1;
}

public static class Application
{
    public static string loadedLevelName { get; private set; }

    public static void LoadLevel(string name)
    {
        loadedLevelName = name;
        // Here the switch is immediate and builds or destroys no objects, and RunFrame ends the
        // current frame at once; Unity loads the level's objects and finishes the load in a later
        // frame.
        MonoBehaviour.scene = new();
    }

    /// <summary>
    /// Only prints the URL, where Unity opens it.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new();

    public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;

    public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";

    public static void SetInt(string key, int value) => values[key] = value;

    public static void SetString(string key, string value) => values[key] = value;

    public static void DeleteAll() => values.Clear();
}

public static class AudioListener
{
    public static float volume = 1;
}

// A blank placeholder: no sound is loaded.
public class AudioClip
{
    public string name;
}

public class AudioSource : Component
{
    public AudioClip clip;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public struct Ray
{
}

public struct RaycastHit
{
}
