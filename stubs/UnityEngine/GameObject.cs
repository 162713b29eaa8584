// Stand-in for Unity's GameObject (not the real engine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        private bool active = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string InName, bool InAsset)
        {
            name = InName;
            asset = InAsset;
            // Every object starts with a RectTransform as component 0, whereas Unity gives non-UI
            // objects a plain Transform.
            components.Add(new RectTransform { go = this });
            if (!asset)
            {
                EngineHost.Objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !asset && !destroyed;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Propagate(this, value);
            }
        }

        internal void SetActiveRaw(bool InValue) => active = InValue;

        /// <summary>Awake/OnEnable (on) or OnDisable and coroutine stop (off) down the active part of the tree.</summary>
        internal static void Propagate(GameObject InObj, bool InOn)
        {
            if (!InObj.Live)
            {
                return;
            }
            foreach (var c in InObj.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (InOn)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                        mb.StopAllCoroutines();
                    }
                }
            }
            foreach (var child in InObj.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    Propagate(child.gameObject, InOn);
                }
            }
        }

        /// <summary>Makes a cloned tree live: listed with the objects and its behaviours with the frame loop.</summary>
        internal void Register()
        {
            asset = false;
            EngineHost.Objects.Add(this);
            foreach (var c in components)
            {
                if (c is MonoBehaviour mb)
                {
                    EngineHost.Behaviours.Add(mb);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Register();
            }
        }

        internal void Kill(bool InDetach)
        {
            if (destroyed)
            {
                return;
            }
            if (InDetach && !(transform.parent is null))
            {
                transform.parent.children.Remove(transform);
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Kill(false);
            }
            foreach (var c in components.ToArray())
            {
                c.Kill();
            }
            destroyed = true;
            EngineHost.Objects.Remove(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (componentType.Assembly != typeof(GameObject).Assembly)
                {
                    // Unity leaves unassigned public fields null; here they are filled, and only
                    // for behaviour types from outside this assembly.
                    FillFields(mb);
                }
                if (Live)
                {
                    EngineHost.Behaviours.Add(mb);
                    if (activeInHierarchy)
                    {
                        mb.Activate();
                    }
                }
            }
            return c;
        }

        /// <summary>Null public GameObject/Component fields (and arrays/lists of them, five each) get blank children named after the field.</summary>
        private void FillFields(MonoBehaviour InBehaviour)
        {
            foreach (var f in InBehaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type ft = f.FieldType;
                bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                Type et = ft.IsArray ? ft.GetElementType() : list ? ft.GetGenericArguments()[0] : ft;
                if (f.IsInitOnly || f.GetValue(InBehaviour) != null || et.IsAbstract || !(et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)))
                {
                    continue;
                }
                if (ft == et)
                {
                    f.SetValue(InBehaviour, Blank(f.Name, et));
                    continue;
                }
                var items = ft.IsArray ? (System.Collections.IList)Array.CreateInstance(et, 5) : (System.Collections.IList)Activator.CreateInstance(ft);
                for (int i = 0; i < 5; i++)
                {
                    if (ft.IsArray)
                    {
                        items[i] = Blank(f.Name, et);
                    }
                    else
                    {
                        items.Add(Blank(f.Name, et));
                    }
                }
                f.SetValue(InBehaviour, items);
            }
        }

        private Object Blank(string InName, Type InType)
        {
            var g = new GameObject(InName, asset);
            g.transform.Attach(transform);
            return InType == typeof(GameObject) ? g : InType.IsInstanceOfType(g.transform) ? g.transform : (Object)g.AddComponent(InType);
        }

        internal Component Get(Type InType)
        {
            foreach (var c in components)
            {
                if (InType.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            Type t = typeof(T);
            Component c = Get(t);
            // A missing concrete component is added and returned, unlike Unity, which returns
            // null, so this call can add a component and send it Awake and OnEnable.
            if (c is null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                c = AddComponent(t);
            }
            return c is T r ? r : default;
        }

        public T GetComponentInChildren<T>()
        {
            // Searches inactive children too and, with no match, falls back to GetComponent, which
            // may add a component; Unity's default skips inactive objects and returns null.
            var all = GetComponentsInChildren<T>(true);
            return all.Length > 0 ? all[0] : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> InList, bool InInactive)
        {
            if (!InInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (c is T t)
                {
                    InList.Add(t);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Collect(InList, InInactive);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    found |= EngineHost.Send(mb, methodName, value);
                }
            }
            if (!found)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>An active object by name, or by path from a root when the name holds '/'.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                GameObject g = EngineHost.Find(name.TrimStart('/'));
                return g != null && g.activeInHierarchy ? g : null;
            }
            foreach (var g in EngineHost.Objects)
            {
                if (g.name == name && g.activeInHierarchy)
                {
                    return g;
                }
            }
            return null;
        }
    }
}
