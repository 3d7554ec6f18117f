/*
 * Places this object on a Transform's position, shifted by the pivot offset from selfBounds. It
 * skips the reference-box path, so CalculateBounds only satisfies the base class.
 */
using UnityEngine;

public class AlignToPoint : AbstractAligner
{
    [SerializeField]
    Transform point;

    public override void align()
    {
        Vector2 position = point.position;
        if(selfBounds != null)
        {
            Bounds bounds = selfBounds.bounds;
            position += CalculateOffset(bounds.extents.x, bounds.extents.y);
        }
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    protected override Bounds CalculateBounds()
    {
        return new Bounds();
    }
}
