/*
 * Settings toggle for auto-selling one equipment tier, kept as a bit flag in AutosellCount's
 * working copy rather than in the config. Its icon and tip therefore show edits that have not been
 * applied yet.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AutoSellToggle : SettingsToggle
{
    [SerializeField] private EquipmentModel.Tier tier;
    [SerializeField] private AutosellCount man;
    [NonSerialized] private bool tip_build;
    string disabled_tier;
    string enabled_tier;

    protected override void show_tip()
    {
        // Both tip texts are built once, on the first hover, by putting the localized tier name
        // into the enabled and disabled templates.
        if (!this.tip_build)
        {
            this.tip_build = true;
            string tier_name = LocalController.get_string("items", string.Format("tier_{0}", (int)this.tier));
            this.enabled_tier = string.Format(this.enabled_text.value, tier_name);
            this.disabled_tier = string.Format(this.disabled_text.value, tier_name);
        }
        string tip = Matan.is_flag((int)tier, man.get_autosell()) ? this.enabled_tier : this.disabled_tier;
        UI.tip.show_quick_text(tip, bounds.bounds, tip_pivot, tip_origin);
    }

    protected override void update_toggle()
    {
        base.update_toggle();
        bool state = Matan.is_flag((int)tier, man.get_autosell());
        icon.get_renderer().sharedMaterial = state ? GM.parameters.sprite_material : GM.parameters.greyscale;
        disabled_icon.enabled = !state;
    }

    public override void toggle_setting()
    {
        // Only the working copy changes here; AutosellCount.apply writes it to the config.
        man.toggle_autosell((int)this.tier);
        this.update_toggle();
    }
}
