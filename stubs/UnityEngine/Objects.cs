// Stand-in for the Unity engine's objects (UnityEngine): game objects, components, transforms and
// the engine's frame loop, with only the members that the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Only the name is returned; Unity's Object.ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        /// <summary>A new object belongs to the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>Fills each null public GUIStyle field, as the engine's serializer does, then wakes it.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            foreach (FieldInfo field in typeof(T).GetFields())
                if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null)
                    field.SetValue(component, new GUIStyle());
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public Renderer renderer => GetComponent<Renderer>();

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.active && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Writes a "log" line to standard output, where Unity passes the message to Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine("log " + message);
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>World pose of an object; children keep their pose relative to their parent.</summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // There is no scale: a parent's pose moves and turns its children but never scales
            // them, unlike Unity's Transform.
            get => parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>Setting a parent keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    /// <summary>
    /// Not part of the engine's API: the frame loop and the scene table, which the host fills with
    /// each scene's builder by build index.
    /// </summary>
    public static class Engine
    {
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int pendingLevel = -1;
        internal static AsyncOperation pendingAsync;
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

        /// <summary>The old scene's objects go and the new scene is built.</summary>
        public static void LoadLevel(int index)
        {
            objects = new List<GameObject>();
            coroutines.Clear();
            started.Clear();
            Application.loadedLevelName = Scenes[index].name;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("scene " + Scenes[index].name);
            Scenes[index].build();
        }

        /// <summary>Calls a method found by name, as the engine does; an IEnumerator it returns runs as a coroutine.</summary>
        public static void Send(Component component, string method, params object[] args)
        {
            MethodInfo found = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found == null) return;
            object result = found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : args, null);
            if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)component, routine);
        }

        public static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add((owner, routine));
        }

        /// <summary>One frame in the engine's order: Start, Update, coroutines, LateUpdate, OnGUI, then loads.</summary>
        public static void Frame()
        {
            Time.Advance();
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject o in objects)
                foreach (Component c in o.components)
                    if (c is Behaviour b) live.Add(b);
            foreach (Behaviour b in live)
                if (Running(b) && started.Add(b)) Send(b, "Start");
            Each(live, "Update");
            // Each coroutine advances once a frame whatever object it yields, where Unity waits as
            // a yielded instruction such as WaitForSeconds asks.
            foreach (var coroutine in coroutines.ToArray())
                if (!coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
            Each(live, "LateUpdate");
            // As in the engine, a click gets its own OnGUI pass before the pass that draws the frame.
            if (Input.click != null)
            {
                GUIPass(live);
                Input.click = null;
            }
            GUIPass(live);
            EndFrame();
        }

        static void GUIPass(List<Behaviour> live)
        {
            GUI.drawn.Clear();
            GUI.clickUsed = false;
            foreach (Behaviour b in live)
                if (Running(b))
                {
                    GUI.Reset();
                    Send(b, "OnGUI");
                }
        }

        static bool Running(Behaviour b) => b.enabled && b.gameObject.active;

        static void Each(List<Behaviour> live, string method)
        {
            foreach (Behaviour b in live)
                if (Running(b) && started.Contains(b)) Send(b, method);
        }

        static void EndFrame()
        {
            if (pendingAsync != null)
            {
                // Load progress is simulated: each frame adds 0.3, capped at 0.9. The first frame
                // that finds 0.9 or more marks the load done and loads its level at the end of
                // that frame. Unity's progress follows the real load.
                if (pendingAsync.progress >= 0.9f)
                {
                    pendingLevel = pendingAsync.level;
                    pendingAsync.progress = 1;
                    pendingAsync.isDone = true;
                    pendingAsync = null;
                }
                else pendingAsync.progress = Mathf.Clamp(pendingAsync.progress + 0.3f, 0, 0.9f);
            }
            if (pendingLevel < 0) return;
            int level = pendingLevel;
            pendingLevel = -1;
            LoadLevel(level);
        }
    }
}
