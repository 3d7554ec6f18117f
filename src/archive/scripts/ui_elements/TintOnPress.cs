/*
 * Press feedback that blends the sprite colour from the one recorded in build_tween toward tint,
 * alpha included. It plays forward on left button down and backward on release or diselect. At t =
 * 0.5 a white sprite turns 0.8 grey.
 */
using UnityEngine;

public class TintOnPress : ButtonTween
{
    [SerializeField] SpriteRenderer target;
    [SerializeField] Color tint = new Color(0.6f, 0.6f, 0.6f, 1);

    Color normal;

    public override void build_tween()
    {
        normal = target.color;
    }

    public override void set_state(float t)
    {
        target.color = Color.Lerp(normal, tint, t);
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
