/*
 * A singleton controller that zooms an orthographic camera toward a point and back. move_to sets a
 * target offset and direction 1, and relax sets direction -1. Update moves progress between 0 and
 * 1, maps it through curve, and uses the result to shrink the size and shift the position, keeping
 * the left edge inside move_bounds.
 */
using UnityEngine;

public class OutsideCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other components reach move_to and relax through it.
    /// </summary>
    public static OutsideCamera self;

    [SerializeField] Camera cam;
    [SerializeField] CameraBounds cam_bounds;
    [SerializeField] UIBounds move_bounds;
    [SerializeField] float min_size;
    [SerializeField] float speed;
    [SerializeField] AnimationCurve curve;
    [SerializeField] float max_offset;

    Vector3 default_position;
    Vector3 target_position;
    Vector3 position;
    float max_size = 0;
    float direction = 0;
    float progress;

    void Awake()
    {
        self = this;

        default_position = transform.position;
        max_size = cam.orthographicSize;
        progress = 0;

        // Starts zoomed out: direction -1 keeps progress clamped at 0.
        relax();
    }

    void Update()
    {
        // With speed 2, going fully in or out takes about half a second.
        progress = Mathf.Clamp(progress + Time.deltaTime * speed * direction, 0, 1);
        float eval = curve.Evaluate(progress);
        float size = Mathf.Lerp(max_size, min_size, eval);

        cam.orthographicSize = size;

        position = Vector3.Lerp(default_position, target_position, eval);
        // The visible rectangle is twice the orthographic size tall and aspect times that wide.
        float s = size * 2;
        float w = cam_bounds.aspect * s;
        var camera_bounds = new Bounds(position, new Vector3(w, s, 100000));

        var outer_bounds = move_bounds.bounds;

        // Clamps the left edge by pushing the camera right until its left side meets the bound.
        if(camera_bounds.min.x <= outer_bounds.min.x)
        {
            position.x = outer_bounds.min.x + camera_bounds.extents.x;
        }

        position.z = default_position.z;
        transform.position = position;
    }

    public void move_to(Vector3 point)
    {
        // The camera moves at most max_offset toward the point. Default (0,0), point (10,0) and
        // max_offset 2 give (2,0). A point at the default position gives a zero direction and no
        // shift.
        target_position = default_position + (point - default_position).normalized * max_offset;        
        direction = 1;
    }

    public void relax()
    {
        direction = -1;
    }

}
