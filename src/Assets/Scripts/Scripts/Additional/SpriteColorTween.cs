using UnityEngine;

public class SpriteColorTween : AbstractColorTween
{
    readonly SpriteRenderer target;

    public SpriteColorTween(Color start, Color end, SpriteRenderer target) : base(start, end)
    {
        this.target = target;
    }

    protected override void set_color(Color color)
    {
        target.color = color;
    }
}
