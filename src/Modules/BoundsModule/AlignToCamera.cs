/*
 * Aligns this object to the main camera's visible area, computed from its orthographic size, and
 * can first scale the object so its width matches that area. ExecuteInEditMode makes Start align
 * it in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignToCamera : AbstractAligner
{
    [SerializeField]
    bool stretchHorizontaly;

    public override void align()
    {
        Camera main_camera = Camera.main;

        if(main_camera != null && selfBounds != null)
        {
            Bounds bounds = selfBounds.bounds;
            Vector3 localScale = transform.localScale;

            if(stretchHorizontaly)
            {
                if(bounds.size.x != 0)
                {
                    // Ratio of visible width to current width: orthographicSize 5 and aspect 1.6
                    // give a width of 16, so an 8-wide object is scaled by 2 on x and y.
                    float d = main_camera.orthographicSize * 2 * main_camera.aspect / bounds.size.x;

                    transform.localScale = new Vector3(localScale.x * d, localScale.y * d, localScale.z);
                }
            }
        }

        // base.align reads selfBounds again after the rescale to compute the pivot shift.
        base.align();
    }

    protected override Bounds CalculateBounds()
    {
        Camera main_camera = Camera.main;

        if(main_camera == null)
        {
            return new Bounds();
        }

        float height = main_camera.orthographicSize * 2;
        return new Bounds(main_camera.transform.position, new Vector3(height * main_camera.aspect, height, 0));
    }
}
