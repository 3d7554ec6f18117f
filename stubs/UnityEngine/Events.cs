// Stand-in for UnityEngine (Unity is not here): events wired in the editor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] internal List<PersistentCall> persistent_calls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string method, object arg)
        {
            persistent_calls.Add(new PersistentCall { target = target, method = method, arg = arg == null ? null : Convert.ToString(arg, CultureInfo.InvariantCulture) });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistent_calls.ToArray())
                call.Invoke();
        }
    }

    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string method;
        [SerializeField] internal string arg;

        internal void Invoke()
        {
            if (target == null)
                return;
            // A GameObject target also passes the call to its components, trying each in turn
            // until one has the method; Unity binds a persistent call to one object only.
            IEnumerable<object> receivers = target is GameObject go ? go.components.Prepend<object>(go) : new object[] { target };
            int count = string.IsNullOrEmpty(arg) ? 0 : 1;
            foreach (object receiver in receivers)
                for (Type type = receiver.GetType(); type != null; type = type.BaseType)
                {
                    MethodInfo found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == count);
                    if (found != null)
                    {
                        found.Invoke(receiver, count == 0 ? null : new[] { Convert.ChangeType(arg, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                        return;
                    }
                }
        }
    }
}
