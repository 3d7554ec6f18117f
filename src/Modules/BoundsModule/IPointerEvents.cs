using UnityEngine;

/// <summary>
/// Pointer callbacks for an element; contains decides whether a point hits it.
/// </summary>
public interface IPointerEvents
{
    bool is_enabled { get; }
    void reset();
    void pointer_enter();
    void pointer_exit();
    void pointer_down();
    void pointer_up();
    void pointer_stay(Vector3 point);
    bool contains(Vector3 point);
}
