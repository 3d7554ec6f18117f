/*
 * Plain-text tooltip. It sizes its text box to fit the string and grows the background sprite by
 * back_margin around it. Only then does it call setup_position, which reads the tooltip's bounds,
 * and show.
 */
using UnityEngine;
using TMPro;

public class TextTooltip : Tooltip
{
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private TMP_Text tip;
    [SerializeField] private RectTransform tip_rect;
    [SerializeField] private Vector2 back_margin;

    public void show_tip(string tip_text, Bounds other, Vector2 pivot, Vector2 other_pivot)
    {
        tip.text = tip_text;
        Vector2 target_size = tip.GetPreferredValues(tip_text);
        tip_rect.sizeDelta = target_size;
        sprite.size = target_size + back_margin;

        this.setup_position(other, pivot, other_pivot);
        this.show();
    }
}
