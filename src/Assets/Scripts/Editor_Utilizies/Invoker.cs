/*
 * Holds pending InvokeMethods, and each update fires every ready one once, removing it first.
 * Walking a copy lets callbacks add entries during the pass. A method dropped by clear during the
 * pass is skipped because Remove fails.
 */
using System.Collections.Generic;

public class Invoker
{
    readonly List<InvokeMethod> methods = new List<InvokeMethod>();

    public void add(InvokeMethod method)
    {
        methods.Add(method);
    }

    public void update()
    {
        foreach (var method in methods.ToArray())
        {
            if (method.is_ready && methods.Remove(method))
                method.invoke();
        }
    }

    public void clear()
    {
        methods.Clear();
    }
}
