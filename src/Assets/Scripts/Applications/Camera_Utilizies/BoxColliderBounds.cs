/*
 * Draws the attached 2D box collider's world bounds in the editor scene view as a green wire
 * rectangle with zero depth.
 */
using UnityEngine;

public class BoxColliderBounds : MonoBehaviour
{
    BoxCollider2D _box;

    BoxCollider2D box
    {
        get
        {
            return _box ?? (_box = GetComponent<BoxCollider2D>());
        }
    }

    private void OnDrawGizmos()
    {
        Bounds b = box.bounds;

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(b.center, new Vector3(b.size.x, b.size.y, 0));
    }
}
