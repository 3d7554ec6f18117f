using TMPro;
using UnityEngine;

public class TextMeshProColorTween : AbstractColorTween
{
    readonly TMP_Text target;

    public TextMeshProColorTween(Color start, Color end, TMP_Text target) : base(start, end)
    {
        this.target = target;
    }

    protected override void set_color(Color color)
    {
        target.color = color;
    }
}
