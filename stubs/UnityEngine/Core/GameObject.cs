// Stand-in for Unity's GameObject (engine not available here): components, activation and the lifecycle it triggers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal int scene = EngineHost.loadingScene >= 0 ? EngineHost.loadingScene : EngineHost.activeScene;
        bool selfActive = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            // Every object gets a RectTransform here. Unity gives a plain Transform to objects
            // that are not UI.
            transform = (Transform)Attach(new RectTransform());
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        /// <summary>
        /// Any string is compared as given here. Unity reports a tag that is not defined as an
        /// error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) EngineHost.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (type.Assembly != typeof(GameObject).Assembly) Cloner.InitSerialized(c);
            EngineHost.Added(c);
            return c;
        }
        internal Component Attach(Component c) { c.owner = this; components.Add(c); return c; }

        IEnumerable<Component> Live => components.Where(c => !c.destroyed);
        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.Live.OfType<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// When no component has the method, nothing happens here. Unity's SendMessage logs an
        /// error by default when it finds no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in Live.ToArray())
            {
                MethodInfo m = EngineHost.Method(c.GetType(), methodName);
                if (m == null) continue;
                int n = m.GetParameters().Length;
                EngineHost.Invoke(c, m, n == 0 ? null : new[] { value });
            }
        }
    }
}
