/// <summary>
/// Multicast list of handlers that take no arguments. add and remove combine delegates; dispatch
/// calls the handlers in the order they were added and does nothing when none remain.
/// </summary>
public class EventDispatcher
{
    public delegate void Handler();

    Handler handlers;

    public void add(Handler handler)
    {
        handlers += handler;
    }

    public void remove(Handler handler)
    {
        handlers -= handler;
    }

    public void dispatch()
    {
        handlers?.Invoke();
    }
}
