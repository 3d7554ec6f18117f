// Stand-in for UnityEngine (Unity is not here): JSON serialization of serialized fields.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text) { FloatFormatHandling = FloatFormatHandling.Symbol })
                WriteFields(writer, obj, obj.GetType(), 0);
            return text.ToString();
        }

        public static T FromJson<T>(string json) => (T)ReadFields(Parse(json), typeof(T), null, null);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => ReadFields(Parse(json), objectToOverwrite.GetType(), objectToOverwrite, null);

        internal static JObject Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        static void Write(JsonWriter writer, object value, Type type, int depth)
        {
            Type element = SerializedFields.Element(type);
            if (value == null && type.IsValueType)
                value = Activator.CreateInstance(type);
            if (type == typeof(string))
                writer.WriteValue((string)value ?? "");
            else if (type.IsEnum)
                writer.WriteValue(Convert.ToInt64(value));
            else if (type.IsPrimitive)
                writer.WriteValue(value);
            else if (type == typeof(Vector2Int))
                JToken.FromObject(value).WriteTo(writer);
            else if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue((value as Object) != null ? ((Object)value).GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (element != null)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value ?? new object[0])
                    Write(writer, item, element, depth);
                writer.WriteEndArray();
            }
            else if (type == typeof(AnimationCurve))
                Write(writer, ((AnimationCurve)value)?.points, typeof(Vector2[]), depth);
            else
                WriteFields(writer, value, type, depth + 1);
        }

        static void WriteFields(JsonWriter writer, object value, Type type, int depth)
        {
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            writer.WriteStartObject();
            if (value != null || depth < 10)
                foreach (FieldInfo f in SerializedFields.Of(type))
                {
                    writer.WritePropertyName(f.Name);
                    Write(writer, value == null ? null : f.GetValue(value), f.FieldType, depth);
                }
            writer.WriteEndObject();
        }

        internal static object Read(JToken token, Type type, object existing, Description loader)
        {
            Type element = SerializedFields.Element(type);
            if (type == typeof(string))
                return (string)token;
            if (type.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            if (type.IsPrimitive || type == typeof(Vector2Int))
                return token.ToObject(type);
            if (typeof(Object).IsAssignableFrom(type))
                return loader == null ? existing : token.Type == JTokenType.String ? loader.Resolve((string)token, type) : null;
            if (element != null)
            {
                object[] items = token.Select(item => Read(item, element, null, loader)).ToArray();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                return list;
            }
            if (type == typeof(AnimationCurve))
            {
                var curve = new AnimationCurve();
                curve.points.AddRange((Vector2[])Read(token, typeof(Vector2[]), null, loader));
                return curve;
            }
            if (loader != null && typeof(UnityEvent).IsAssignableFrom(type) && token.Type == JTokenType.Array)
                return loader.Event(token, type);
            return ReadFields(token as JObject, type, existing, loader);
        }

        internal static object ReadFields(JObject json, Type type, object target, Description loader)
        {
            target = target ?? SerializedFields.Create(type);
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                JToken token = json?[f.Name];
                if (token != null && token.Type != JTokenType.Null)
                    f.SetValue(target, Read(token, f.FieldType, f.GetValue(target), loader));
                else if (loader != null && f.GetValue(target) == null)
                    f.SetValue(target, loader.Empty(f.Name, f.FieldType));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
