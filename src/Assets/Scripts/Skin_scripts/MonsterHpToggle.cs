/*
 * Settings toggle for showing monster HP in the bestiary, backed by
 * GM.data.config.show_monster_hp.
 */
using UnityEngine;

/// <summary>
/// Тоггл, для выбора нужно ли показывать в бестиарии хп монстров
/// </summary>
public class MonsterHpToggle : SettingsToggle
{
  protected override void show_tip()
  {
    string text = GM.data.config.show_monster_hp ? enabled_text.value : disabled_text.value;
    UI.tip.show_quick_text(text, bounds.bounds, tip_pivot, tip_origin);
  }

  protected override void update_toggle()
  {
    base.update_toggle();

    bool enabled = GM.data.config.show_monster_hp;

    // The off state uses the greyscale material and shows the disabled overlay icon.
    icon.get_renderer().sharedMaterial = enabled ? GM.parameters.sprite_material : GM.parameters.greyscale;
    disabled_icon.enabled = !enabled;
  }

  public override void toggle_setting()
  {
    // Flips the config flag and redraws the icon to match.
    GM.data.config.show_monster_hp = !GM.data.config.show_monster_hp;
    update_toggle();
  }
}
