/*
 * Centres this object on a grid's bounds, keeping z, and sizes a BoxCollider2D to that box plus
 * padding, refitting whenever the grid raises on_change.
 */
using UnityEngine;

public class FitBoxCollider : MonoBehaviour
{
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    BoxCollider2D box;

    [SerializeField]
    Vector3 padding = new Vector3(.1f, .1f, 0);

    void Start()
    {
        grid.on_change += fit;
        fit();
    }

    void OnDestroy()
    {
        grid.on_change -= fit;
    }

    [ContextMenu("fit")]
    void fit()
    {
        Vector3 p = transform.position;
        Bounds b = grid.bounds;
        transform.position = new Vector3(b.center.x, b.center.y, p.z);
        box.size = b.size + padding;
    }

    /// <summary>
    /// Fills box from the same GameObject when it is left unset in the inspector.
    /// </summary>
    void OnValidate()
    {
        if(box == null)
        {
            box = GetComponent<BoxCollider2D>();
        }
    }
}
