/*
 * Press feedback that scales the target from its recorded scale toward scale times it as t goes
 * from 0 to 1. It plays forward on left button down and backward on release or diselect. With 0.9
 * and t = 1 the target shrinks to 90%.
 */
using UnityEngine;

public class ScaleOnPress : ButtonTween
{
    [SerializeField] Transform target;
    [SerializeField] float scale = 0.9f;

    Vector3 normal;

    public override void build_tween()
    {
        normal = target.localScale;
    }

    public override void set_state(float t)
    {
        target.localScale = normal * Mathf.Lerp(1, scale, t);
    }

    protected override void on_lmb_down()
    {
        start_forward();
    }

    protected override void on_lmb_up()
    {
        start_backward();
    }

    protected override void diselect()
    {
        start_backward();
    }
}
