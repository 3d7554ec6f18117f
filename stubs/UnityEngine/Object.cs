// Stand-in for UnityEngine (Unity is not here): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int last_instance_id;

        readonly int instance_id = ++last_instance_id;
        string object_name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : object_name; }
            set
            {
                if (this is Component c)
                    c.gameObject.name = value;
                else
                    object_name = value;
            }
        }

        public int GetInstanceID() => instance_id;

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object)a == null || a.destroyed;
            bool b_null = (object)b == null || b.destroyed;
            if (a_null || b_null)
                return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => instance_id;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DestroyImmediate(Object obj) => Engine.DestroyImmediate(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).dont_destroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Only components under Engine.Roots in active hierarchies are collected, so a
        /// ScriptableObject or other non-component type is never found here, whereas Unity also
        /// returns loaded objects of those types.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Roots.SelectMany(go => go.GetComponentsInChildren<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        internal bool is_asset;
        internal bool dont_destroy;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Added(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform t)
            {
                t.Adopt(transform);
                components[0] = t;
                transform = t;
            }
            else
                components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        void CollectInChildren<T>(List<T> result, bool include_inactive)
        {
            if (!include_inactive && !activeInHierarchy)
                return;
            foreach (Component c in components)
                if (c is T found)
                    result.Add(found);
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(result, include_inactive);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parent_transform;
        internal List<Transform> children = new List<Transform>();
        Vector3 local_position;
        internal Quaternion local_rotation = Quaternion.identity;
        Vector3 local_scale = Vector3.one;

        internal Transform()
        {
        }

        internal void Adopt(Transform old)
        {
            local_position = old.local_position;
            local_rotation = old.local_rotation;
            local_scale = old.local_scale;
            parent_transform = old.parent_transform;
            if (parent_transform != null)
                parent_transform.children[parent_transform.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform child in children)
                child.parent_transform = this;
        }

        public Transform parent
        {
            get { return parent_transform; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was_active = gameObject.activeInHierarchy;
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            Vector3 world_scale = lossyScale;
            parent_transform?.children.Remove(this);
            parent_transform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world_position;
                rotation = world_rotation;
                local_scale = p == null ? world_scale : Vector3.Divide(world_scale, p.lossyScale);
            }
            if (was_active != gameObject.activeInHierarchy)
                Engine.RefreshTree(gameObject);
        }

        /// <summary>
        /// A root transform stays where it is in this stub, while Unity moves a root object to the
        /// end of its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (parent_transform == null)
                return;
            parent_transform.children.Remove(this);
            parent_transform.children.Add(this);
        }

        public Vector3 localPosition
        {
            get { return local_position; }
            set { local_position = value; }
        }

        public Vector3 position
        {
            get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
            set { local_position = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_transform == null ? local_rotation : Quaternion.Multiply(parent_transform.rotation, local_rotation); }
            set { local_rotation = parent_transform == null ? value : Quaternion.Multiply(Quaternion.Inverse(parent_transform.rotation), value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return local_rotation.eulerAngles; }
            set { local_rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return local_scale; }
            set { local_scale = value; }
        }

        public Vector3 lossyScale => parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale);

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = local_rotation.Rotate(Vector3.Scale(point, local_scale)) + local_position;
            return parent_transform == null ? p : parent_transform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parent_transform == null ? position : parent_transform.InverseTransformPoint(position);
            return Vector3.Divide(Quaternion.Inverse(local_rotation).Rotate(p - local_position), local_scale);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// sizeDelta is only stored and nothing here reads it, while Unity's RectTransform also has
        /// anchors, a pivot and a rect that this stub lacks.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;

        public bool enabled
        {
            get { return is_enabled; }
            set
            {
                is_enabled = value;
                Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal MethodInfo[] messages;
        internal bool loading;
        internal bool awake;
        internal bool live;
        internal bool started;
        internal bool dying;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Coroutine inner;
        internal Coroutine waiting;
        internal float time;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>
    /// Unlike Unity's WaitForSeconds, this class does not derive from YieldInstruction and only
    /// carries the number of seconds.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
