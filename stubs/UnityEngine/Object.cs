// Stand-in for Unity's Object, ScriptableObject and inspector attributes (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objName = "";

        public virtual string name
        {
            get => objName;
            set => objName = value;
        }

        internal static bool Dead(Object InObj) => InObj is null || InObj.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (Dead(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Only a shallow copy here: reference fields such as lists stay shared with the
                // original, whereas Unity gives the clone its own copy of serialized data.
                return (T)original.MemberwiseClone();
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.Register();
            if (parent != null)
            {
                copy.transform.Attach(parent);
            }
            if (copy.activeInHierarchy)
            {
                GameObject.Propagate(copy, true);
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, true) { layer = s.layer };
            g.SetActiveRaw(s.activeSelf);
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.CopyFrom(s.transform);
            for (int i = 1; i < s.components.Count; i++)
            {
                var sc = s.components[i];
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.go = g;
                if (c is Behaviour b)
                {
                    b.enabled = ((Behaviour)sc).enabled;
                }
                g.components.Add(c);
                map[sc] = c;
            }
            foreach (var child in s.transform.children)
            {
                Clone(child.gameObject, map).transform.Attach(g.transform);
            }
            return g;
        }

        private static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // Unlike Unity, a user type's non-public fields, even [SerializeField] ones,
                    // and all UnityEvent fields are not copied, so the clone keeps its constructor
                    // values for them.
                    if (f.IsNotSerialized || typeof(Events.UnityEventBase).IsAssignableFrom(ft)
                        || (!stub && (!f.IsPublic || f.IsInitOnly || !(ft.IsValueType || ft.IsSerializable || typeof(Object).IsAssignableFrom(ft) || typeof(IList).IsAssignableFrom(ft)))))
                    {
                        continue;
                    }
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out var m) ? m : o;
            }
            if (v is IList list && (v is Array || v.GetType().IsGenericType))
            {
                Type et = v is Array ? v.GetType().GetElementType() : v.GetType().GetGenericArguments()[0];
                if (typeof(Object).IsAssignableFrom(et))
                {
                    IList copy = v is Array ? Array.CreateInstance(et, list.Count) : (IList)Activator.CreateInstance(v.GetType());
                    for (int i = 0; i < list.Count; i++)
                    {
                        object e = Remap(list[i], map);
                        if (v is Array)
                        {
                            copy[i] = e;
                        }
                        else
                        {
                            copy.Add(e);
                        }
                    }
                    return copy;
                }
            }
            // Values that are neither Objects nor lists of Objects come back unchanged, so a
            // List<int> or a serializable class instance is shared by original and clone, whereas
            // Unity copies it.
            return v;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Dead(obj))
            {
                EngineHost.DestroyQueue.Add(new KeyValuePair<double, Object>(EngineHost.Now + t, obj));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (Dead(obj))
            {
                return;
            }
            if (obj is GameObject g)
            {
                g.Kill(true);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.Kill();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in EngineHost.Objects.ToArray())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in g.components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing here; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class ScriptableObject : Object
    {

        /// <summary>
        /// Unlike Unity, no Awake or OnEnable is sent to the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
