/*
 * Works like EventDispatcher but passes one value to each handler; adding a handler twice calls it
 * twice, and remove takes off one copy.
 */
using System;

public class EventDispatcher<T>
{
    Action<T> handlers;

    public void add(Action<T> handler)
    {
        handlers += handler;
    }

    public void remove(Action<T> handler)
    {
        handlers -= handler;
    }

    public void dispatch(T value)
    {
        handlers?.Invoke(value);
    }
}
