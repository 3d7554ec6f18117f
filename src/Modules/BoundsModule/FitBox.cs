/*
 * Scales and moves the self object so its bounds fit inside the target's bounds, shrunk by
 * padding.
 */
using UnityEngine;

public class FitBox : MonoBehaviour
{
    [SerializeField]
    UIBounds self;
    [SerializeField]
    UIBounds target;

    [SerializeField]
    protected float padding;
    [SerializeField]
    bool preserve_aspect = true;

    public Bounds bounds
    {
        get { return target.bounds; }
    }

    [ContextMenu("fit")]
    public void fit()
    {
        Bounds self_bounds = self.bounds;
        Bounds target_bounds = target.bounds;
        Vector2 target_size = target_bounds.size;
        // padding is a fraction: 0.1 shrinks the target size by 10% on each axis.
        target_size -= target_size * padding;

        // Zero sizes skip the fit, so no ratio divides by zero.
        if (self_bounds.size.x != 0 && self_bounds.size.y != 0)
        {
            if (target_size.x != 0 && target_size.y != 0)
            {
                self.transform.position = target_bounds.center;

                if (preserve_aspect)
                {
                    // Uniform scale by the smaller ratio: fitting self 2x1 into a target of 8x2
                    // gives ratios 4 and 2, so the scale doubles and self ends up 4x2.
                    self.transform.localScale = self.transform.localScale * Mathf.Min(target_size.x / self_bounds.size.x, target_size.y / self_bounds.size.y);
                }
                else
                {
                    Vector3 transform_localscale = self.transform.localScale;

                    self.transform.localScale = new Vector3(transform_localscale.x * target_size.x / self_bounds.size.x, transform_localscale.y * target_size.y / self_bounds.size.y, transform_localscale.z);
                }

            }
        }
    }

    /// <summary>
    /// The stored padding also applies to later fit calls.
    /// </summary>
    public void fit(float padding)
    {
        this.padding = padding;
        fit();
    }
}
