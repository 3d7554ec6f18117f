/*
 * Base component that exposes a world-space Bounds and an on_change event, which subclasses raise
 * when that box changes.
 */
using UnityEngine;

public class UIBounds : MonoBehaviour
{
    protected Bounds _bounds;

    public virtual Bounds bounds
    {
        get;
    }

    public event System.Action on_change;

    protected void raise_change_event()
    {
        if(on_change != null)
        {
            on_change();
        }
    }
}
