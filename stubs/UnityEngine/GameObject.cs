// Stand-in for the Unity engine (UnityEngine): game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool keepOnLoad;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObjectValue = this;
            this.components.Add(t);
            transform = t;
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value ?? "Untagged"; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfValue && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // Active in a scene: prefab assets held by Resources get no calls.
        internal bool IsLive
        {
            get { return !destroyed && activeInHierarchy && !transform.root.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            bool before = IsLive;
            activeSelfValue = value;
            bool after = IsLive;
            if (before != after)
            {
                if (after)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        // The object just became live: components of it and of its active children wake and enable.
        internal void Activate()
        {
            foreach (Component c in components.ToArray())
            {
                if (IsLive)
                {
                    c.OnBecameLive();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelfValue && IsLive)
                {
                    child.gameObject.Activate();
                }
            }
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                c.OnStoppedLive();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelfValue)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            int first = fromRoot ? 1 : 0;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.IsLive || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                int i = parts.Length - 2;
                while (i >= first && t.parent != null && t.parent.name == parts[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < first && (!fromRoot || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that was never defined gives null in this stub, unlike Unity, which throws a
        /// UnityException for a tag not defined in the Tag Manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.IsLive && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.requiredType) == null)
                {
                    AddComponent(req.requiredType);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            if (IsLive)
            {
                c.OnBecameLive();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Send(methodName, value, options);
        }

        private void Send(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (IsLive)
            {
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null)
                    {
                        continue;
                    }
                    MethodInfo m = Engine.FindMessage(mb.GetType(), methodName);
                    if (m == null)
                    {
                        continue;
                    }
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = null;
                    if (ps.Length == 1)
                    {
                        object arg = value;
                        if (arg == null && ps[0].ParameterType.IsValueType)
                        {
                            arg = Activator.CreateInstance(ps[0].ParameterType);
                        }
                        args = new object[] { arg };
                    }
                    Engine.Call(mb, m, args);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
