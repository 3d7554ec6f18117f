using UnityEngine;

public abstract class AbstractColorTween
{
    readonly Color start;
    readonly Color end;

    protected AbstractColorTween(Color start, Color end)
    {
        this.start = start;
        this.end = end;
    }

    public void Evaluate(float t)
    {
        set_color(Color.Lerp(start, end, t));
    }

    protected abstract void set_color(Color color);
}
