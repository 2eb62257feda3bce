// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform), written from the project's calls. The scenes are not written, so
// Find and GetComponent make up what a scene would hold (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed, yNull = ReferenceEquals(y, null) || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object && this == (Object)other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            Engine.roots.Remove(go);
            Engine.keptRoots.Add(go);
        }

        /// <summary>Instantiates a prefab read by Resources.Load: its whole tree is built again, live.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be instantiated here, since any other Object fails this cast,
            // whereas Unity also clones components and returns the clone.
            GameObject template = (GameObject)original;
            GameObject copy = Prefabs.Build(template.source, null);
            copy.Activate();
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal XmlElement source;   // set on prefab templates and their copies
        internal bool isTemplate;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { return !isTemplate && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        /// <summary>Runs Awake (once) and OnEnable for each component of the tree that is active now.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) (c as MonoBehaviour)?.Enable();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray()) (c as MonoBehaviour)?.Disable();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelfFlag) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy) (c as MonoBehaviour)?.Enable();
            return c;
        }

        /// <summary>
        /// The component of type T; a concrete component class missing from the object is added, as
        /// the unwritten scene would hold it. Interfaces are never made up.
        /// </summary>
        public T GetComponent<T>()
        {
            object found = components.FirstOrDefault(c => c is T && !c.destroyed);
            // Unity returns null when the object lacks the component; this stub adds one instead,
            // so a lookup on a concrete component type never comes back null.
            if (found == null && CanMakeUp(typeof(T))) found = AddComponent(typeof(T));
            return (T)found;
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            // Unity returns null when nothing in the tree matches; this stub adds the component to
            // this object itself.
            if (found == null && CanMakeUp(typeof(T))) return GetComponent<T>();
            return found;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        static bool CanMakeUp(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);
        }

        static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy) return default(T);
            object found = go.components.FirstOrDefault(c => c is T && !c.destroyed);
            if (found != null) return (T)found;
            foreach (Transform child in go.transform.children)
            {
                T inChild = FindInChildren<T>(child.gameObject);
                if (inChild != null) return inChild;
            }
            return default(T);
        }

        static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in go.transform.children) CollectInChildren(child.gameObject, list);
        }

        /// <summary>
        /// "A/B/C" starts at a root object; a bare name is an active object of that name anywhere.
        /// What the scene does not hold at that path is made up.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (!path.Contains("/"))
            {
                foreach (GameObject root in Engine.roots.ToArray())
                {
                    GameObject found = FindActive(root, path);
                    if (found != null) return found;
                }
                // Unity's GameObject.Find returns null when no active object has the name; this
                // stub makes a new root object of that name.
                return new GameObject(path);
            }
            int slash = path.IndexOf('/');
            string rootName = path.Substring(0, slash);
            GameObject start = Engine.roots.FirstOrDefault(r => r.name == rootName && !r.destroyed) ?? new GameObject(rootName);
            return start.transform.Find(path.Substring(slash + 1)).gameObject;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivate();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
            Engine.roots.Remove(this);
            Engine.keptRoots.Remove(this);
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
            // The name is copied once here, so renaming the object later leaves the component's
            // name stale, unlike Unity, where a component's name is always its object's name.
            name = go.name;
        }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            (this as MonoBehaviour)?.Disable();
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Script base class. Awake and OnEnable run when the component comes alive on an active
    /// object, Start before its first Update, Update once a frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        bool awoken, enabledNow, started;

        internal void Enable()
        {
            if (enabledNow || destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            enabledNow = true;
            Call("OnEnable");
        }

        internal void Disable()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Call("OnDisable");
        }

        internal void Tick()
        {
            if (!enabledNow || destroyed) return;
            if (!started)
            {
                started = true;
                Call("Start");
                if (destroyed || !enabledNow) return;
            }
            Call("Update");
        }

        void Call(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isTemplate) Engine.roots.Add(gameObject);
            if (!was && gameObject.activeInHierarchy) gameObject.Activate();
            else if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        /// <summary>
        /// The child at the relative path "A/B", active or not. A step the scene does not hold is
        /// made up, as the unwritten scene would hold it.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string step in path.Split('/'))
            {
                Transform next = current.children.FirstOrDefault(c => c.gameObject.name == step && !c.destroyed);
                // Unity's Transform.Find returns null for a missing child; this stub makes an
                // inactive-scene child of that name, so the result is never null.
                if (next == null)
                {
                    GameObject made = new GameObject(step, false);
                    made.isTemplate = current.gameObject.isTemplate;
                    made.transform.parentTransform = current;
                    current.children.Add(made.transform);
                    next = made.transform;
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
    }
}
