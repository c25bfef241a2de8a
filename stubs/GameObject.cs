// Stand-in for the Unity engine: game objects, components and the player loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    // variables
    public string name, tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    // properties
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    // methods
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        PlayerLoop.objects.Add(this);
    }

    // Unlike Unity's, this finds inactive objects too, so the host can show them.
    public static GameObject Find(string name)
    {
        return PlayerLoop.objects.FirstOrDefault(o => o.name == name);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public bool CompareTag(string tag)
    {
        return this.tag == tag;
    }

    public void SetActive(bool value)
    {
        bool wasRunning = activeInHierarchy;
        activeSelf = value;
        // While a scene loads nothing runs yet; the load enables all at its end.
        if (wasRunning != activeInHierarchy && !PlayerLoop.loading)
        {
            Notify(value ? "OnEnable" : "OnDisable");
        }
    }

    // Tells the behaviours of this object and of its active children that they start or stop.
    internal void Notify(string message)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
        {
            behaviour.Call(message);
        }
        foreach (Transform child in transform.Children().Where(c => c.gameObject.activeSelf).ToList())
        {
            child.gameObject.Notify(message);
        }
    }

    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            behaviour.Call(methodName, value);
        }
    }
}

public class Component
{
    // properties
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }

    // methods
    public bool CompareTag(string tag)
    {
        return gameObject.CompareTag(tag);
    }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component
{
    // variables
    public Quaternion rotation;
    public Transform parent;
    private Vector3 localPosition;

    // properties
    public int childCount { get { return Children().Count(); } }

    // Children move with their parent; rotation and scale are not passed on.
    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    // methods
    public Transform GetChild(int index)
    {
        return Children().ElementAt(index);
    }

    internal IEnumerable<Transform> Children()
    {
        return PlayerLoop.objects.Select(o => o.transform).Where(t => t.parent == this);
    }
}

public class Behaviour : Component
{
    // properties
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    // variables
    internal bool started;

    // methods
    public void StartCoroutine(IEnumerator routine)
    {
        PlayerLoop.Resume(new PlayerLoop.Routine { body = routine });
    }

    public void Invoke(string methodName, float time)
    {
        PlayerLoop.routines.Add(new PlayerLoop.Routine { body = Later(methodName), wait = time });
    }

    private IEnumerator Later(string methodName)
    {
        Call(methodName);
        yield break;
    }

    // Unity calls a behaviour's messages by name, private ones too.
    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
    }
}

// Stand-in for the player's main loop: the loaded scene's objects, its frames and its timers.
public static class PlayerLoop
{
    internal class Routine
    {
        public IEnumerator body;
        public float wait;
    }

    // variables
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Routine> routines = new List<Routine>();
    internal static bool loading;

    // methods
    // The old scene's objects go; the new ones are all made and wired before any is enabled.
    internal static void Load(Action build)
    {
        objects.Clear();
        routines.Clear();
        loading = true;
        build();
        loading = false;
        foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
        {
            root.Notify("OnEnable");
        }
    }

    // One frame: Start where due, FixedUpdate and physics unless time stands still, Update, then
    // the coroutines and invokes whose wait is over.
    public static void RunFrame()
    {
        foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        if (Time.timeScale > 0f)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                behaviour.Call("FixedUpdate");
            }
            foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
        }
        foreach (MonoBehaviour behaviour in Running())
        {
            behaviour.Call("Update");
        }
        foreach (Routine routine in routines.ToList())
        {
            if ((routine.wait -= Time.deltaTime) <= 0f)
            {
                routines.Remove(routine);
                Resume(routine);
            }
        }
    }

    // Runs a routine to its next yield: a WaitForSeconds waits that much scaled time, else a frame.
    internal static void Resume(Routine routine)
    {
        if (routine.body.MoveNext())
        {
            routine.wait = routine.body.Current is WaitForSeconds pause ? pause.seconds : 0f;
            routines.Add(routine);
        }
    }

    private static IEnumerable<MonoBehaviour> Running()
    {
        return objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy);
    }
}
