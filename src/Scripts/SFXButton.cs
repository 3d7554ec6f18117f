/*
 * Sound button with three states, driven by audio toggles 0 and 2. Clicking cycles from 0 on, to
 * only 2 on, to both off, to both on. The icon, material, disabled overlay and tip text are all
 * read back from AudioSet.audio_toggles.
 */
using UnityEngine;

public class SFXButton : SettingsToggle
{
    [SerializeField] Sprite sfx_icon;
    [SerializeField] Sprite special_sfx_icon;
    [SerializeField] LocalizedString sfx_special_text;

    public override void toggle_setting()
    {
        // Cycle: toggle 0 on gives 0 off and 2 on; only 2 on gives both off; both off gives both
        // on.
        if(AudioSet.audio_toggles[0])
        {
            GM.data.config.toggle_audio(0, false);
            GM.data.config.toggle_audio(2, true);
        }
        else if(AudioSet.audio_toggles[2])
        {
            GM.data.config.toggle_audio(0, false);
            GM.data.config.toggle_audio(2, false);
        }
        else
        {
            GM.data.config.toggle_audio(0, true);
            GM.data.config.toggle_audio(2, true);
        }

        update_toggle();
    }

    protected override void update_toggle()
    {
        base.update_toggle();

        Sprite s;
        bool t = false;

        // Toggle 0 on shows the normal icon lit; only 2 on shows the special icon lit; otherwise
        // the normal icon is greyscale and the disabled overlay is shown.
        if(AudioSet.audio_toggles[0])
        {
            s = sfx_icon;
            t = true;
        }
        else if(AudioSet.audio_toggles[2])
        {
            s = special_sfx_icon;
            t = true;
        }
        else
        {
            s = sfx_icon;
        }

        icon.get_renderer().sprite = s;

        icon.get_renderer().sharedMaterial = t ? GM.parameters.sprite_material : GM.parameters.greyscale;

        disabled_icon.enabled = !t;
    }

    protected override void show_tip()
    {
        string tip_msg;

        // The tip follows the same order: enabled text, then the special text, then the disabled
        // text.
        if(AudioSet.audio_toggles[0])
        {
            tip_msg = enabled_text.value;
        }
        else if(AudioSet.audio_toggles[2])
        {
            tip_msg = sfx_special_text.value;
        }
        else
        {
            tip_msg = disabled_text.value;
        }

        UI.tip.show_quick_text(tip_msg, bounds.bounds, tip_pivot, tip_origin);
    }
}
