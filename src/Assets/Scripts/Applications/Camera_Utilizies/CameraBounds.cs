/*
 * Reports the camera's visible world rectangle as bounds. Its width is capped at a maximum aspect,
 * so an extra-wide screen reports a narrower area than it shows. A static reference keeps the most
 * recently awakened instance.
 */
using UnityEngine;

public class CameraBounds : UIBounds
{
    public static CameraBounds self;

    [SerializeField] Camera cam;
    [SerializeField] Vector2 max_aspect = new Vector2(2, 1);

    public bool wide_aspect
    {
        get
        {
            // With the default 2:1, this is true only when the camera is more than twice as wide
            // as it is tall.
            return cam.aspect > (max_aspect.x / max_aspect.y);
        }
    }
    public float aspect
    {
        get
        {
            return Mathf.Min(cam.aspect, max_aspect.x / max_aspect.y);
        }
    }

    void Awake()
    {
        self = this;
    }

    public override Bounds bounds
    {
        get
        {
            var v_size = cam.orthographicSize * 2;
            // Example: orthographic size 5 gives a height of 10, and a screen aspect of 2.4 is
            // capped to 2, giving a width of 20.
            var h_size = aspect * v_size;
            var pos = transform.position;
            pos.z = 0;

            // The depth of 1000 around z 0 lets the bounds contain points at any ordinary depth.
            return new Bounds(pos, new Vector3(h_size, v_size, 1000));
        }
    }

    private void OnValidate()
    {
        if (cam == null) cam = GetComponent<Camera>();
    }
}
