// Stand-in for the Unity engine's GameObject (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, keepOnLoad;
        bool activeSelfValue = true;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }
        GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) EngineLoop.objects.Add(this);
        }

        /// <summary>An object outside the scene (a prefab): no life cycle, not found, not updated.</summary>
        internal static GameObject CreateTemplate(string name) => new GameObject(name, false);

        /// <summary>Puts a template tree into the scene and wakes its active objects, as an instantiate does.</summary>
        internal void AttachToScene()
        {
            var nodes = Subtree();
            foreach (var n in nodes)
                if (!n.inScene) { n.inScene = true; EngineLoop.objects.Add(n); }
            foreach (var n in nodes)
                if (n.activeInHierarchy) EngineLoop.SetLive(n, true);
        }

        /// <summary>Takes a tree out of the scene (it became part of a template).</summary>
        internal void DetachFromScene()
        {
            foreach (var n in Subtree()) { n.inScene = false; EngineLoop.objects.Remove(n); }
        }

        /// <summary>This object and all its descendants, parents before children.</summary>
        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                foreach (var c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy
        {
            get { var p = transform.parent; return activeSelfValue && (p == null || p.gameObject.activeInHierarchy); }
        }

        /// <summary>Old API: reads whether the object is active in the hierarchy, sets its own flag.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value) => ChangeActivity(() => activeSelfValue = value);

        /// <summary>Old API: sets the flag of this object and of all its descendants.</summary>
        public void SetActiveRecursively(bool state) =>
            ChangeActivity(() => { foreach (var n in Subtree()) n.activeSelfValue = state; });

        /// <summary>Applies a change, then enables or disables the objects whose activity it changed.</summary>
        internal void ChangeActivity(Action change)
        {
            var nodes = Subtree();
            var before = nodes.Select(n => n.activeInHierarchy).ToArray();
            change();
            if (!inScene) return;
            for (int i = 0; i < nodes.Count; i++)
            {
                bool now = nodes[i].activeInHierarchy;
                if (now != before[i] && !nodes[i].destroyed) EngineLoop.SetLive(nodes[i], now);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene && activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        internal void RemoveComponent(Component c) => components.Remove(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>First component of type T on this object or a descendant, active objects only.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Components of type T on this object and its descendants, depth first; inactive objects
        /// (and what is under them) are skipped unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var c in g.transform.children) Collect(c.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the method of that name (any access level) on every component of this active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
                if (!c.destroyed) received |= EngineLoop.CallMessage(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver! ({name})");
        }

        /// <summary>Active scene object by name, or by path "root/child/...".</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in EngineLoop.objects)
            {
                if (g.destroyed || g.name != parts[0] || (parts.Length > 1 && g.transform.parent != null)) continue;
                var found = parts.Length > 1 ? g.transform.Find(parts[1])?.gameObject : g;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
    }
}
