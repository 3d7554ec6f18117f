/*
 * Base for settings buttons with hover tips. Subclasses implement toggle_setting and show_tip and
 * extend update_toggle. The base update_toggle re-shows the tip while the pointer is inside, so
 * after a click the tip matches the new state. OnEnable refreshes the display.
 */
using UnityEngine;

public abstract class SettingsToggle : MonoBehaviour
{
    #region Editor

    [SerializeField] protected BoundedIcon icon;
    [SerializeField] protected SpriteRenderer disabled_icon;
    [SerializeField] protected LocalizedString enabled_text;
    [SerializeField] protected LocalizedString disabled_text;
    [SerializeField] protected UIBounds bounds;

    /// <summary>
    /// Default tip anchors, which subclasses pass to show_quick_text.
    /// </summary>
    [SerializeField] protected Vector2 tip_origin = new Vector2(0.5f, -0.1f);
	[SerializeField] protected Vector2 tip_pivot = new Vector2(0.5f, 1f);

    #endregion

    #region Private

    /// <summary>
    /// Set by Unity's mouse enter and exit callbacks.
    /// </summary>
    bool mouse_in;

    #endregion

    void OnEnable()
    {
        update_toggle();
    }

    public abstract void toggle_setting();
    protected abstract void show_tip();

    protected virtual void update_toggle()
    {
        if(mouse_in) show_tip();
    }

    void OnMouseEnter()
    {
        mouse_in = true;
        show_tip();
    }

    void OnMouseExit()
    {
        mouse_in = false;
        UI.tip.hide();
    }
}
