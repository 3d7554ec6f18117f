/*
 * Reports the world-space bounds of a 2D collider.
 */
using UnityEngine;

public class Collider2DBounds : UIBounds
{
    [SerializeField]
    Collider2D target;

    public override Bounds bounds
    {
        get { return target.bounds; }
    }
}
