/*
 * Settings toggle for the config's show_gold_text flag. The tip text, icon material and disabled
 * overlay all follow that flag, and toggle_setting flips it directly in the config and then
 * redraws.
 */
using UnityEngine;

public class GoldTextToggle : SettingsToggle
{
    protected override void show_tip()
    {
        string tip = GM.data.config.show_gold_text ? this.enabled_text.value : this.disabled_text.value;
        UI.tip.show_quick_text(tip, bounds.bounds, tip_pivot, tip_origin);
    }

    protected override void update_toggle()
    {
        base.update_toggle();
        var state = GM.data.config.show_gold_text;
        icon.get_renderer().sharedMaterial = state ? GM.parameters.sprite_material : GM.parameters.greyscale;
        disabled_icon.enabled = !state;
    }

    public override void toggle_setting()
    {
        GM.data.config.show_gold_text = !GM.data.config.show_gold_text;
        this.update_toggle();
    }
}
