/*
 * Reports a box set by hand in local units and scaled by lossyScale; offset (1,0) at scale 2 moves
 * the centre 2 units right, and rotation is not applied.
 */
using UnityEngine;

public class CustomBounds : UIBounds
{
    public Vector2 offset;

    public Vector3 size = new Vector3(1, 1, 1);

    public override Bounds bounds
    {
        get
        {
            Vector3 l = transform.lossyScale;

            return new Bounds(transform.position + new Vector3(offset.x * l.x, offset.y * l.y), new Vector3(size.x * l.x, size.y * l.y, size.z * l.z));
        }
    }
}
