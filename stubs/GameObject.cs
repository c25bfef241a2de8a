// Stand-in for the Unity engine: game objects, their components, scene loading and the player
// loop that runs the behaviours, as far as the game's scripts and the example host call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        // variables
        public string name, tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        // properties
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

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
            active = value;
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
                behaviour.Call(message, null);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    transform.GetChild(i).gameObject.Notify(message);
                }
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
        private Vector3 localPosition;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        // properties
        public int childCount { get { return children.Count; } }

        // Children move with their parent; rotation and scale are not passed on.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        // methods
        public Transform GetChild(int index)
        {
            return children[index];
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
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, body = routine, coroutine = true });
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.routines.RemoveAll(r => r.owner == this && r.coroutine);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.routines.Add(new PlayerLoop.Routine { owner = this, body = Later(methodName), wait = time });
        }

        private IEnumerator Later(string methodName)
        {
            Call(methodName, null);
            yield break;
        }

        // Unity calls a behaviour's messages by name, private ones too.
        internal void Call(string methodName, object value)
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
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public bool coroutine;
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

        // One frame, 0.02 s of real time: Start where due, FixedUpdate and physics unless time
        // stands still, Update, then the coroutines and invokes whose wait is over.
        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour behaviour in Running())
                {
                    behaviour.Call("FixedUpdate", null);
                }
                foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                {
                    body.transform.position += (Vector3)body.velocity * Time.deltaTime;
                }
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                behaviour.Call("Update", null);
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routines.Contains(routine) || (routine.wait -= Time.deltaTime) > 0f)
                {
                    continue;
                }
                routines.Remove(routine);
                // A coroutine ends with its object's deactivation; an invoke does not.
                if (!routine.coroutine || routine.owner.gameObject.activeInHierarchy)
                {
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
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // variables
        // The host's build settings: makes the objects of the scene with that build index.
        public static Action<int> sceneBuilder;

        // methods
        // As in Unity, Time.timeScale is left as it is.
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.Load(() => sceneBuilder(sceneBuildIndex));
        }
    }
}
