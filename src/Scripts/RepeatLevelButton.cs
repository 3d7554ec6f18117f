/*
 * Toggles the repeat_level config flag. The icon uses the normal sprite material when the flag is
 * on and greyscale when it is off, and the tip shows the enabled or disabled text.
 */
using UnityEngine;

public class RepeatLevelButton : SettingsToggle
{
    protected override void show_tip()
    {
        string tip_msg = GM.data.config.repeat_level ? enabled_text.value : disabled_text.value;

        UI.tip.show_quick_text(tip_msg, bounds.bounds, tip_pivot, tip_origin);
    }

    protected override void update_toggle()
    {
        base.update_toggle();

        icon.get_renderer().sharedMaterial = GM.data.config.repeat_level ?
            GM.parameters.sprite_material : GM.parameters.greyscale;
    }

    public override void toggle_setting()
    {
        GM.data.config.repeat_level = !GM.data.config.repeat_level;

        // The refresh also re-shows the tip if the pointer is over the button.
        update_toggle();
    }
}
