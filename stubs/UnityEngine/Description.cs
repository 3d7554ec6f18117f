// Stand-in for UnityEngine (Unity is not here): builds scenes, prefabs and assets from their JSON descriptions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal sealed class Description
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        readonly List<GameObject> roots = new List<GameObject>();
        readonly List<KeyValuePair<JObject, Component>> components = new List<KeyValuePair<JObject, Component>>();
        readonly bool prefab;
        GameObject owner;

        Description(bool prefab)
        {
            this.prefab = prefab;
        }

        internal static List<GameObject> Scene(string file)
        {
            var scene = new Description(false);
            scene.Build(JsonUtility.Parse(File.ReadAllText(file))["objects"], null);
            return scene.roots;
        }

        internal static Object Asset(JObject json, string name, Action<Object> created)
        {
            if (json["components"] != null)
            {
                var prefab = new Description(true);
                prefab.Build(new JArray(json), created);
                return prefab.roots[0];
            }
            var asset = (Object)Activator.CreateInstance(TypeOf((string)json["type"]), true);
            asset.name = name;
            created(asset);
            JsonUtility.ReadFields(json, asset.GetType(), asset, new Description(false));
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        internal static Object Pick(Object found, Type type)
        {
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.components.FirstOrDefault(type.IsInstanceOfType);
            return type.IsInstanceOfType(found) ? found : null;
        }

        void Build(IEnumerable<JToken> objects, Action<Object> created)
        {
            Engine.BeginLoad();
            foreach (JObject json in objects)
                roots.Add(Create(json, null));
            if (prefab)
            {
                roots[0].is_asset = true;
                created(roots[0]);
            }
            foreach (KeyValuePair<JObject, Component> pair in components)
            {
                owner = pair.Value.gameObject;
                Fill(pair.Key, pair.Value);
            }
            Engine.EndLoad();
        }

        GameObject Create(JObject json, Transform parent)
        {
            var go = new GameObject((string)json["name"]);
            go.transform.SetParent(parent, false);
            go.layer = (int?)json["layer"] ?? 0;
            go.transform.localPosition = (Vector3)JsonUtility.Read(json["position"] ?? new JObject(), typeof(Vector3), Vector3.zero, this);
            go.transform.localScale = (Vector3)JsonUtility.Read(json["scale"] ?? new JObject(), typeof(Vector3), Vector3.one, this);
            foreach (JObject component in json["components"] ?? new JArray())
                components.Add(new KeyValuePair<JObject, Component>(component, go.AddComponent(TypeOf((string)component["type"]))));
            foreach (JObject child in json["children"] ?? new JArray())
                Create(child, go.transform);
            go.SetActive((bool?)json["active"] ?? true);
            return go;
        }

        void Fill(JObject json, Component component)
        {
            Type type = component.GetType();
            JsonUtility.ReadFields(new JObject(json.Properties().Where(p => p.Name != "type")), type, component, this);
            foreach (JProperty value in json.Properties())
            {
                PropertyInfo property = type.GetProperty(value.Name);
                if (property?.SetMethod?.IsPublic == true && property.DeclaringType.Assembly == typeof(Object).Assembly)
                    property.SetValue(component, JsonUtility.Read(value.Value, property.PropertyType, property.GetValue(component), this));
            }
        }

        internal Object Resolve(string path, Type type) => path.StartsWith("/") ? Pick(Find(path), type) : Resources.Load(path, type);

        GameObject Find(string path) => prefab ? Engine.Find(path, Children(roots[0]), roots[0]) : Engine.Find(path, roots, null);

        static IEnumerable<GameObject> Children(GameObject go) => go.transform.Cast<Transform>().Select(t => t.gameObject);

        /// <summary>
        /// Missing fields are filled here, unlike Unity, whose serializer leaves an unassigned
        /// object reference null. A blank GameObject, Transform or component field on a scene or
        /// prefab component gets a new child of the owning object, named after the field. Other
        /// concrete engine types that are not ScriptableObjects get a fresh instance.
        /// </summary>
        internal object Empty(string name, Type type)
        {
            if (type == typeof(string))
                return "";
            if (typeof(Object).IsAssignableFrom(type))
                return Blank(name, type);
            bool list = SerializedFields.Element(type) != null || type == typeof(AnimationCurve);
            return JsonUtility.Read(list ? new JArray() : new JObject(), type, null, this);
        }

        Object Blank(string name, Type type)
        {
            if (type.Assembly != typeof(Object).Assembly || type.IsAbstract || type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                return (Object)Activator.CreateInstance(type, true);
            if (owner == null)
                return null;
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type);
        }

        internal object Event(JToken calls, Type type)
        {
            var e = (UnityEvent)Activator.CreateInstance(type, true);
            foreach (JToken call in calls)
                e.AddPersistentCall(Resolve((string)call["target"], typeof(GameObject)), (string)call["method"], (call["arg"] as JValue)?.Value);
            return e;
        }

        static Type TypeOf(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(Assembly.LoadFrom)
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name))
                    .SelectMany(a => a.GetTypes()).Where(t => typeof(Object).IsAssignableFrom(t))
                    .OrderBy(t => t.FullName == name ? 0 : 1).FirstOrDefault(t => t.FullName == name || t.Name == name);
                types[name] = type ?? throw new ArgumentException("no type " + name);
            }
            return type;
        }
    }
}
