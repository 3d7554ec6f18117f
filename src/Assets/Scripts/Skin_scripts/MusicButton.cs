/*
 * Music on/off toggle that reads its state from AudioSet.audio_toggles[1] and flips it through
 * GM.data.config.toggle_audio(1).
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Кнопка включения и выключения музыки
/// </summary>
public class MusicButton : SettingsToggle
{
  protected override void show_tip()
  {
    string text = AudioSet.audio_toggles[1] ? enabled_text.value : disabled_text.value;
    UI.tip.show_quick_text(text, bounds.bounds, tip_pivot, tip_origin);
  }

  protected override void update_toggle()
  {
    base.update_toggle();

    bool enabled = AudioSet.audio_toggles[1];

    // The off state shows the greyscale material and the disabled overlay icon.
    icon.get_renderer().sharedMaterial = enabled ? GM.parameters.sprite_material : GM.parameters.greyscale;
    disabled_icon.enabled = !enabled;
  }
  /// <summary>
  /// Переключить настройку
  /// </summary>
  public override void toggle_setting()
  {
    GM.data.config.toggle_audio(1);

    update_toggle();
  }
}
