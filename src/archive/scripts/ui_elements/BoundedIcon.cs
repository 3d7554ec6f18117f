/*
 * Sets a sprite on the icon renderer and, when the sprite isn't null, fits it using FitBox.fit
 * with the given padding or the inherited one.
 */
using TMPro;
using UnityEngine;

public class BoundedIcon : FitBox
{
    [SerializeField]
    private SpriteRenderer icon;

    public void set_icon(Sprite sprite)
    {
        set_icon(sprite, padding);
    }
    
    public void set_icon(Sprite sprite, float padding)
    {
        icon.sprite = sprite;
        if(icon.sprite != null)
            fit(padding);
    }

    /// <summary>
    /// The colour is set first, so it applies even when the sprite is null.
    /// </summary>
    public void set_icon(Sprite sprite, Color color)
    {
        icon.color = color;
        set_icon(sprite);
    }

    public SpriteRenderer get_renderer()
    {
        return icon;
    }
}
