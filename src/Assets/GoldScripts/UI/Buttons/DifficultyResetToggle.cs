/*
 * Button that cycles the difficulty reset mode stored in the player config and shows the icon,
 * material and tip for the current mode. toggle advances the mode and redraws. Hovering shows the
 * tip, and mouse_in lets a redraw during a hover replace the tip at once.
 */
using UnityEngine;

public class DifficultyResetToggle : MonoBehaviour
{
    [SerializeField] private SpriteRenderer sprite_renderer;
    [SerializeField] private UIBounds bounds;
    [SerializeField] private Sprite reset_on_death_icon;
    [SerializeField] private Sprite reset_on_level_icon;
    [SerializeField] private Sprite reset_always_icon;
    [SerializeField] private LocalizedString no_reset_tip;
    [SerializeField] private LocalizedString reset_on_death_tip; 
    [SerializeField] private LocalizedString reset_on_level_tip; 
    [SerializeField] private LocalizedString reset_allways_tip;
    private LocalizedString current_tip;

    private bool mouse_in;

    public void OnEnable()
    {
        this.update_view();
    }

    private void OnDisable()
    {
        // Cleared so that after re-enabling, a redraw does not show a tip for a hover that ended
        // while the button was disabled.
        this.mouse_in = false;
    }

    private void update_view()
    {
        int type = GM.data.config.get_diff_reset_mode();
        Material mat = null;
        // The never mode reuses the death icon in greyscale, so it reads as switched off.
        if (type == PlayerConfig.diff_reset_never)
        {
            sprite_renderer.sprite = reset_on_death_icon;
            mat = GM.parameters.greyscale;
            current_tip = no_reset_tip;
        }
        else if (type == PlayerConfig.diff_reset_death)
        {
            mat = GM.parameters.sprite_material;
            sprite_renderer.sprite = reset_on_death_icon;
            current_tip = reset_on_death_tip;
        }
        else if (type == PlayerConfig.diff_reset_level)
        {
            mat = GM.parameters.sprite_material;
            sprite_renderer.sprite = reset_on_level_icon;
            current_tip = reset_on_level_tip;
        }
        else if (type == PlayerConfig.diff_reset_all)
        {
            mat = GM.parameters.sprite_material;
            sprite_renderer.sprite = reset_always_icon;
            current_tip = reset_allways_tip;
        }
        // If the mode matches none of the four constants, the sprite and tip keep their earlier
        // values and the material is set to null.
        sprite_renderer.sharedMaterial = mat;

        if (this.mouse_in)
        {
            // These pivots put the tip's top-centre just below the button's bottom edge, as worked
            // out in Tooltip.setup_position.
            UI.tip.show_quick_text(current_tip.value, bounds.bounds, new Vector2(0.5f, 1f), new Vector2(0.5f, -0.1f));
        }
    }

    public void toggle()
    {
        GM.data.config.change_diff_reset_mode();
        this.update_view();
    }

    private void OnMouseEnter()
    {
        this.mouse_in = true;
        UI.tip.show_quick_text(current_tip.value, bounds.bounds, new Vector2(0.5f, 1f), new Vector2(0.5f, -0.1f));
    }

    private void OnMouseExit()
    {
        this.mouse_in = false;
        UI.tip.hide();
    }
}
