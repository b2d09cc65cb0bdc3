// Stand-in for the Unity engine (UnityEngine): the base object, cloning (Instantiate) and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        /// <summary>
        /// Only DontSave is declared here; Unity's HideFlags has further members, so other flags
        /// cannot be named or combined through this stub.
        /// </summary>
        DontSave = 52
    }

    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        // Copy used by Instantiate; types holding collections of their own may override it.
        internal virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            // This is plain reference equality, unlike Unity, where a destroyed Object also Equals
            // null. Here such an object is null to == and to the bool conversion, but Equals(null)
            // on it still gives false.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return CloneObject(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return CloneObject(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        private static T CloneObject<T>(T original, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComp = original as Component;
            if (sourceGo == null && sourceComp != null)
            {
                sourceGo = sourceComp.gameObject;
            }
            if (sourceGo == null)
            {
                Object copy = original.Clone();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            CloneContext context = new CloneContext();
            GameObject clone = context.CloneTree(sourceGo);
            context.RemapComponents();
            clone.name = sourceGo.name + "(Clone)";
            Transform t = clone.transform;
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else
            {
                t.position = sourceGo.transform.position;
                t.rotation = sourceGo.transform.rotation;
            }
            if (clone.IsLive)
            {
                clone.Activate();
            }
            if (sourceComp != null)
            {
                return (T)context.map[sourceComp];
            }
            return (T)(Object)clone;
        }
    }

    // One Instantiate call: maps every Object of the source tree to its copy and copies what components hold.
    internal sealed class CloneContext
    {
        internal readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        private readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        private readonly List<Component> newComponents = new List<Component>();
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal GameObject CloneTree(GameObject source)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            map[source] = go;
            Transform st = source.transform;
            Transform t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // The copy starts as a field-by-field clone, so private and non-serialized fields
                // keep the source's values. Unity's Instantiate copies only serialized fields and
                // leaves the rest at their initial values.
                Component copy = (Component)c.Clone();
                copy.ResetForClone(go);
                go.components.Add(copy);
                map[c] = copy;
                newComponents.Add(copy);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject);
                childCopy.transform.AttachTo(t);
            }
            return go;
        }

        internal void RemapComponents()
        {
            foreach (Component c in newComponents)
            {
                foreach (FieldInfo f in FieldsOf(c.GetType()))
                {
                    object value = f.GetValue(c);
                    object copy = Copy(value);
                    // A struct's box is remapped in place, so it is written back as well.
                    if (!ReferenceEquals(value, copy) || f.FieldType.IsValueType)
                    {
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        private object Copy(object value)
        {
            if (value == null || value is string)
            {
                return value;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Delegate call = value as Delegate;
            if (call != null)
            {
                return CopyListener(call);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            object done;
            if (!type.IsValueType && copies.TryGetValue(value, out done))
            {
                return done;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array newArray = (Array)array.Clone();
                copies[value] = newArray;
                if (array.Rank == 1 && !IsPlain(type.GetElementType()))
                {
                    for (int i = 0; i < newArray.Length; i++)
                    {
                        newArray.SetValue(Copy(newArray.GetValue(i)), i);
                    }
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                copies[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(Copy(item));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                copies[value] = dict;
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    dict[Copy(e.Key)] = Copy(e.Value);
                }
                return dict;
            }
            // A Hashtable a component makes for itself is its own in each copy (a new one in Unity).
            if (value is Hashtable)
            {
                object table = ((Hashtable)value).Clone();
                copies[value] = table;
                return table;
            }
            if (IsSystem(type) || type.Assembly == typeof(Object).Assembly && type.IsValueType)
            {
                return value;
            }
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = type.IsValueType ? value : CloneMethod.Invoke(value, null);
                if (!type.IsValueType)
                {
                    copies[value] = copy;
                }
                foreach (FieldInfo f in FieldsOf(type))
                {
                    f.SetValue(copy, Copy(f.GetValue(copy)));
                }
                return copy;
            }
            return value;
        }

        // A listener whose target is an object of the copied tree calls the copy, as Unity's copy of a
        // listener set in the inspector does.
        private Delegate CopyListener(Delegate call)
        {
            Delegate[] calls = call.GetInvocationList();
            bool moved = false;
            for (int i = 0; i < calls.Length; i++)
            {
                Object target = calls[i].Target as Object;
                Object mapped;
                if (!ReferenceEquals(target, null) && map.TryGetValue(target, out mapped))
                {
                    calls[i] = Delegate.CreateDelegate(call.GetType(), mapped, calls[i].Method);
                    moved = true;
                }
            }
            return moved ? Delegate.Combine(calls) : call;
        }

        private static readonly MethodInfo CloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool IsSystem(Type type)
        {
            string asm = type.Assembly.GetName().Name;
            return type.Assembly == typeof(object).Assembly || asm.StartsWith("System", StringComparison.Ordinal);
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || type.IsValueType && (IsSystem(type) || type.Assembly == typeof(Object).Assembly);
        }

        // Fields that may hold Objects, listeners or collections, through base classes; the engine's own base types
        // (Object, Component, Behaviour, MonoBehaviour, Transform) are handled by the cloning itself.
        private static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                    || t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !IsPlain(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }
    }
}
