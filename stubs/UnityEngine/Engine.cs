// Stand-in for UnityEngine (Unity is not here): the player loop, object lifetimes, messages, Instantiate, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int awake = 0, on_enable = 1, start = 2, update = 3, late_update = 4, on_disable = 5, on_destroy = 6;
        static readonly string[] lifecycle = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> created = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int loading;

        sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float time;
            internal float repeat;
            internal bool over;
        }

        internal static IEnumerable<GameObject> Roots => objects.Where(go => !go.destroyed && go.transform.parent == null && !go.is_asset);

        internal static void Frame(float dt)
        {
            // Frame time is used as given, without the cap Unity applies through
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            Time.frameCount++;
            Input.BeginFrame();
            MouseRouter.Route();
            // Physics advances once per frame by the scaled frame time, not in Unity's
            // fixed-timestep steps, and this loop sends no FixedUpdate.
            Physics2DWorld.Step(Time.deltaTime);
            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour b in current)
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Call(b, b.messages[start], null) is IEnumerator routine)
                        StartCoroutine(b, routine);
                }
            foreach (MonoBehaviour b in current)
                if (b.live && b.started)
                    Call(b, b.messages[update], null);
            RunInvocations();
            RunCoroutines();
            foreach (MonoBehaviour b in current)
                if (b.live && b.started)
                    Call(b, b.messages[late_update], null);
            while (doomed.Count > 0)
            {
                Object[] now = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in now)
                    DestroyImmediate(o);
            }
            SceneManager.ProcessPending();
            Input.EndFrame();
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            created.Clear();
            doomed.Clear();
            invocations.Clear();
            coroutines.Clear();
            loading = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            SceneManager.ResetState();
            Resources.ResetCache();
            Input.ResetState();
        }

        internal static void BeginLoad() => loading++;

        internal static void EndLoad()
        {
            if (--loading > 0)
                return;
            MonoBehaviour[] now = created.ToArray();
            created.Clear();
            foreach (MonoBehaviour b in now)
            {
                b.loading = false;
                Refresh(b);
            }
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject root in Roots.Where(go => !go.dont_destroy).ToList())
                DestroyImmediate(root);
        }

        internal static GameObject Find(string path) => Find(path, Roots, null);

        internal static GameObject Find(string path, IEnumerable<GameObject> level, GameObject found)
        {
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                int open = part.LastIndexOf('['), index = 0;
                string name = open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index) ? part.Substring(0, open) : part;
                found = level.Where(go => go.name == name).ElementAtOrDefault(index);
                if (found == null)
                    return null;
                level = found.transform.children.Select(t => t.gameObject);
            }
            return found;
        }

        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            // A behaviour without a matching method is skipped silently, whereas Unity's default
            // SendMessage logs an error when no receiver is found.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.live)
                    Call(b, Method(b.GetType(), method, args.Length), args);
        }

        internal static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live)
                    Call(b, Method(b.GetType(), method, args.Length), args);
        }

        internal static void Added(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b))
                return;
            b.messages = MessagesOf(b.GetType());
            behaviours.Add(b);
            b.loading = loading > 0;
            if (b.loading)
                created.Add(b);
            else
                Refresh(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour b) || b.loading)
                return;
            if (!b.awake && Active(b))
            {
                b.awake = true;
                Call(b, b.messages[awake], null);
            }
            bool live = b.awake && b.enabled && Active(b);
            if (live != b.live)
            {
                b.live = live;
                Call(b, b.messages[live ? on_enable : on_disable], null);
            }
            if (!Active(b))
                StopCoroutines(b, null);
        }

        static bool Active(MonoBehaviour b)
        {
            return !b.dying && !b.destroyed && Physics2DWorld.InScene(b.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !doomed.Contains(obj))
                doomed.Add(obj);
        }

        internal static void DestroyImmediate(Object obj)
        {
            // Destroying a Transform is ignored silently here; Unity refuses it too, but logs an
            // error.
            if (obj == null || obj is Transform)
                return;
            var go = obj as GameObject;
            bool tree = go is object;
            Component[] dying = tree ? go.GetComponentsInChildren<Component>(true) : obj is Component c ? new[] { c } : new Component[0];
            foreach (MonoBehaviour b in dying.OfType<MonoBehaviour>())
                b.dying = true;
            foreach (Component d in dying)
                Refresh(d);
            foreach (MonoBehaviour b in dying.OfType<MonoBehaviour>())
                if (b.awake)
                    Call(b, b.messages[on_destroy], null);
            foreach (Component d in dying)
            {
                d.destroyed = true;
                if (tree)
                    d.gameObject.destroyed = true;
                else
                    d.gameObject.components.Remove(d);
            }
            go?.transform.parent?.children.Remove(go.transform);
            obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            BeginLoad();
            if (root is null)
                map[original] = (Object)Activator.CreateInstance(original.GetType(), true);
            else
            {
                Transform copy = Clone(root, map).transform;
                if (parent == null)
                {
                    copy.position = root.transform.position;
                    copy.rotation = root.transform.rotation;
                }
                else
                    copy.SetParent(parent, false);
            }
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (!(pair.Key is GameObject))
                    foreach (FieldInfo f in FieldsOf(pair.Key.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
            Object result = map[original];
            result.name = original.name + "(Clone)";
            EndLoad();
            if (root is null)
            {
                Send(result, "Awake");
                Send(result, "OnEnable");
            }
            return result;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components)
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType());
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.local_rotation = source.transform.local_rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (!copied.TryGetValue(type, out FieldInfo[] found))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                    if (t.Assembly == typeof(Object).Assembly && t != typeof(MonoBehaviour))
                        list.AddRange(t.GetFields(declared));
                copied[type] = found = list.Union(SerializedFields.Of(type)).ToArray();
            }
            return found;
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == typeof(Object).Assembly;

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is Delegate || Plain(value.GetType()))
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (!Plain(type.GetElementType()))
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            object result = type.IsValueType ? value
                : type.GetConstructor(declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            if (value is IList items && result is IList list)
            {
                foreach (object item in items)
                    list.Add(Copy(item, map));
                return list;
            }
            foreach (FieldInfo f in FieldsOf(type))
                f.SetValue(result, Copy(f.GetValue(value), map));
            return result;
        }

        static MethodInfo[] MessagesOf(Type type)
        {
            if (!messages.TryGetValue(type, out MethodInfo[] found))
                messages[type] = found = Array.ConvertAll(lifecycle, name => Method(type, name, 0));
            return found;
        }

        internal static void Send(Object target, string method) => Call(target, Method(target.GetType(), method, 0), null);

        static MethodInfo Method(Type type, string name, int count)
        {
            if (!methods.TryGetValue((type, name, count), out MethodInfo found))
            {
                for (Type t = type; found == null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    found = t.GetMethods(declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
                methods[(type, name, count)] = found;
            }
            return found;
        }

        static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target)
        {
            foreach (Invocation i in invocations)
                if (ReferenceEquals(i.target, target))
                    i.over = true;
        }

        static void RunInvocations()
        {
            foreach (Invocation i in invocations.Where(i => !i.over && i.time <= Time.time).OrderBy(i => i.time).ToArray())
            {
                if (i.over)
                    continue;
                if (i.repeat > 0f && !i.target.destroyed)
                    i.time += i.repeat;
                else
                    i.over = true;
                if (!i.target.destroyed)
                    Call(i.target, Method(i.target.GetType(), i.method, 0), null);
            }
            invocations.RemoveAll(i => i.over);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An owner that is inactive or being destroyed gets null here, without the error Unity
            // logs for a coroutine started on an inactive object.
            if (owner.dying || owner.destroyed || !owner.gameObject.activeInHierarchy)
                return null;
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner) && (routine == null || co.routine == routine))
                    co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                if (co.waiting != null && !co.waiting.done)
                    Step(co.waiting);
                return;
            }
            object current = co.routine.Current;
            // Only WaitForSeconds, a Coroutine and nested IEnumerators are understood. Any other
            // yielded value just resumes on a later frame, so WaitForEndOfFrame continues on the
            // next frame rather than at the end of the current one as in Unity.
            co.time = current is WaitForSeconds wait ? Time.time + wait.seconds : float.NegativeInfinity;
            co.inner = current as Coroutine ?? (current is IEnumerator inner ? StartCoroutine(co.owner, inner) : null);
            if (co.inner != null)
                co.inner.waiting = co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.frame != Time.frameCount && co.time <= Time.time && (co.inner == null || co.inner.done))
                    Step(co);
            coroutines.RemoveAll(co => co.done);
        }
    }
}
