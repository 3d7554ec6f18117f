/*
 * Drag handle for a scroll list. init fixes a vertical travel range that starts at the handle's
 * current local height and spans distance. While the handle is pressed, Update follows the pointer
 * within that range and reports a 0-to-1 ratio to the IScrollable. set_position moves the handle
 * back from a ratio pushed by the list.
 */
using UnityEngine;

public class ScrollHandle : MonoBehaviour
{
    [SerializeField]
    private float distance;
    
    public bool mouse_down { get; private set; }
    
    private float min;
    private float max;
    
    private IScrollable scrolable;

    public void init(IScrollable list)
    {
        scrolable = list;

        float local_start = transform.localPosition.y;
        float local_end = local_start + distance;

        min = Mathf.Min(local_start, local_end);
        max = Mathf.Max(local_start, local_end);
    }

    private void Update()
    {
        if(mouse_down)
        {
            Vector3 pos = transform.localPosition;
            pos.y = Mathf.Clamp(transform.parent.InverseTransformPoint(GM.mouse_position).y, min, max);
            transform.localPosition = pos;

            // The ratio is 0 at max and 1 at min: with min 0 and max 2, pos.y 0.5 gives (0.5 - 2)
            // / (0 - 2) = 0.75, matching the Lerp(max, min, ratio) in set_position.
            scrolable.scroll_to((pos.y - max) / (min - max));
        }
    }

    public void set_position(float ratio)
    {
        // Ignores NaN or infinite ratios and calls that arrive before init, when min and max are
        // not yet set.
        if(float.IsNaN(ratio) || float.IsInfinity(ratio) || scrolable == null)
            return;

        Vector3 pos = transform.localPosition;
        pos.y = Mathf.Lerp(max, min, ratio);
        transform.localPosition = pos;
    }
    
    private void OnMouseDown()
    {
        mouse_down = true;
    }

    private void OnMouseUp()
    {
        mouse_down = false;
    }

    private void OnDisable()
    {
        mouse_down = false;
    }

    private void OnDrawGizmos() 
    {
        Gizmos.color = Color.white;
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.DrawLine(Vector3.zero, new Vector3(0, distance, 0));
    }
}
