/*
 * Aligns this object to another UIBounds and, when handle_event is set, re-aligns whenever that
 * target raises on_change.
 */
using UnityEngine;

public class AlignToBounds : AbstractAligner
{
    [SerializeField]
    UIBounds target;

    [SerializeField]
    bool handle_event;

    protected override void Start()
    {
        base.Start();

        if(handle_event)
        {
            target.on_change += OnTargetChange;
        }
    }

    void OnDestroy()
    {
        if(handle_event)
        {
            target.on_change -= OnTargetChange;
        }
    }

    void OnTargetChange()
    {
        align();
    }

    /// <summary>
    /// Without a target the box is empty at the origin, so the position reduces to offset plus the
    /// pivot shift.
    /// </summary>
    protected override Bounds CalculateBounds()
    {
        if(target == null)
        {
            return new Bounds();
        }
        return target.bounds;
    }
}
