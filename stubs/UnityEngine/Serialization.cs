// Stand-in for UnityEngine (Unity is not here): which fields Unity serializes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> unity_values = new HashSet<Type> { typeof(Vector2), typeof(Vector3), typeof(Vector2Int), typeof(Color), typeof(Bounds), typeof(Quaternion), typeof(LayerMask), typeof(AnimationCurve) };

        internal static FieldInfo[] Of(Type t) => fields.GetOrAdd(t, Collect);

        static FieldInfo[] Collect(Type t)
        {
            var result = new List<FieldInfo>();
            if (t.BaseType != null)
                result.AddRange(Of(t.BaseType));
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    result.Add(f);
            return result.ToArray();
        }

        static bool Serializable(Type t) => Plain(Element(t) ?? t);

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || unity_values.Contains(t) || typeof(Object).IsAssignableFrom(t)
            || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        internal static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static object Create(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);
    }
}
