// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform): the
// scene tree, Instantiate's copies and Destroy, with Unity's null test after Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model, a scene tree of GameObjects that each hold a Transform and
    /// other Components, with activation, Instantiate copies and a destroyed flag that makes the
    /// Unity-style null test true; Engine keeps the root list and runs the life-cycle calls.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This stub gives only the name, while Unity's Object.ToString adds the type in
        /// parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var copy = go.CloneTree(parent);
            return original is GameObject ? copy : copy.GetComponent(original.GetType());
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>Destroys at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        GameObject(string name, bool addToScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            if (addToScene) Engine.AddRoot(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Engine.Deactivated(this);
            else if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, found);
        }

        /// <summary>Finds an active object by name in the loaded scene.</summary>
        public static GameObject Find(string name) =>
            Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<Renderer>();
            go.AddComponent<Collider>();
            return go;
        }

        /// <summary>
        /// Copies this object, its children and their components; references into the copied tree
        /// point into the copy, others stay. Awake and OnEnable run on the copy before it returns.
        /// </summary>
        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyNodes(this, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            copy.name = name + "(Clone)";
            copy.transform.name = copy.name;
            if (parent != null) copy.transform.SetParentRaw(parent);
            else Engine.AddRoot(copy);
            if (copy.activeInHierarchy) Engine.Activated(copy);
            return copy;
        }

        static GameObject CopyNodes(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.rotation = src.transform.rotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                nc.name = src.name;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
                CopyNodes(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        /// <summary>Copies the fields the engine keeps for a component: its public ones, delegates aside.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields are copied, so private fields marked SerializeField are
                    // lost, unlike in Unity. Public fields that Unity does not serialize, such as
                    // ones marked NonSerialized or dictionaries, are copied here and share the
                    // same instance, while Unity leaves them at their initial values.
                    if (!f.IsPublic || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                default: return value;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;

        /// <summary>World position: the parent's position plus the local offset (no parent rotation or scale).</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 eulerAngles
        {
            // This stub returns the last value given to eulerAngles, so assigning rotation
            // directly leaves eulerAngles unchanged, while Unity always derives it from the
            // rotation.
            get => euler;
            set { euler = value; rotation = Quaternion.Euler(value); }
        }
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                bool was = gameObject.activeInHierarchy;
                SetParentRaw(value);
                position = world;
                if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
                else if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
            }
        }
        internal void SetParentRaw(Transform value)
        {
            parentTransform?.children.Remove(this);
            Engine.RemoveRoot(gameObject);
            parentTransform = value;
            if (value == null) Engine.AddRoot(gameObject);
            else value.children.Add(this);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public enum PrimitiveType { Quad }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
