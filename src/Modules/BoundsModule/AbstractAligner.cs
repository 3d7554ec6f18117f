/*
 * Base for components that place this object against a reference box. A subclass supplies that box
 * in CalculateBounds, and CalculatePosition picks a point inside it from relativePosition plus
 * offset. CalculateOffset then shifts the result by half of selfBounds, so the pivot edge of this
 * object, not its centre, lands on that point. align writes x and y only, keeping z, and runs from
 * Start when alignOnStart is set.
 */
using UnityEngine;

public abstract class AbstractAligner : MonoBehaviour
{
    [SerializeField]
    protected Vector2 relativePosition;
    [SerializeField]
    protected Vector2 offset;
    [SerializeField]
    protected Pivot pivot;
    [SerializeField]
    protected UIBounds selfBounds;

    [SerializeField]
    protected bool alignOnStart = true;
    protected abstract Bounds CalculateBounds();

    protected virtual void Start()
    {
        if(alignOnStart)
        {
            align();
        }
    }

    public virtual void align()
    {
        Vector2 targetPosition = CalculatePosition(CalculateBounds());
        if(selfBounds != null)
        {
            Bounds bounds = selfBounds.bounds;
            targetPosition += CalculateOffset(bounds.extents.x, bounds.extents.y);
        }
        transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
    }

    /// <summary>
    /// Starts from the box's min corner (center minus extents) and moves by a fraction of its size.
    /// With center (0,0), size (10,4) and relativePosition (0.5,1), the point is (0,2), the middle
    /// of the top edge, before offset is added.
    /// </summary>
    protected Vector2 CalculatePosition(Bounds bounds)
    {
        return new Vector2(
            bounds.center.x - bounds.extents.x + bounds.size.x * relativePosition.x + offset.x,
            bounds.center.y - bounds.extents.y + bounds.size.y * relativePosition.y + offset.y
            );
    }

    /// <summary>
    /// Takes half-width and half-height. Pivot top returns (0,-height), moving this object's centre
    /// down so its top edge sits on the target point.
    /// </summary>
    protected Vector2 CalculateOffset(float width, float height)
    {
        switch(pivot)
        {
            case Pivot.center:
                return Vector2.zero;
            case Pivot.top:
                return new Vector2(0, -height);
            case Pivot.bottom:
                return new Vector2(0, height);
            case Pivot.left:
                return new Vector2(width, 0);
            case Pivot.rigth:
                return new Vector2(-width, 0);
            case Pivot.top_left:
                return new Vector2(width, -height);
            case Pivot.top_right:
                return new Vector2(-width, -height);
            case Pivot.bottom_left:
                return new Vector2(width, height);
            case Pivot.bottom_right:
                return new Vector2(-width, height);
        }

        return Vector2.zero;
    }
}

public enum Pivot
{
    center,
    top,
    bottom,
    left,
    rigth,
    top_left,
    top_right,
    bottom_left,
    bottom_right
}
