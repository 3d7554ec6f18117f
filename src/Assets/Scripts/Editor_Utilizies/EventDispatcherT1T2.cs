/*
 * Two-argument dispatcher with add and dispatch only; handlers run in the order added, and
 * dispatch does nothing when none are registered.
 */
using System;

public class EventDispatcher<T1, T2>
{
    Action<T1, T2> handlers;

    public void add(Action<T1, T2> handler)
    {
        handlers += handler;
    }

    public void dispatch(T1 first, T2 second)
    {
        handlers?.Invoke(first, second);
    }
}
