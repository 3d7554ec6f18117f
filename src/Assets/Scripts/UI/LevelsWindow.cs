/*
 * Shows the difficulty icons, a repeat-level toggle and a next-level button that appears once the
 * spawner reports the current level complete. Spawner and config events are subscribed once in
 * init and keep the view current until unload removes them. Both init and OnEnable redraw every
 * part.
 */
using UnityEngine;

/// <summary>
/// Окно уровней: сложность, повтор уровня и переход к следующему
/// </summary>
public class LevelsWindow : Window, IOnSceneUnload
{

  [SerializeField]
  private BoundedIcon[] difficulty_icons;
  [SerializeField]
  private Sprite[] difficulty_sprites;
  [SerializeField]
  private BoundedIcon repeat_btn;
  [SerializeField]
  private GameObject next_level_button;
  [SerializeField]
  private ButtonSignal signal;

  double level_number;

  public void unload()
  {
    GM.scene.spawner.on_level_started.remove(update_next_level_button);
    GM.scene.spawner.on_level_finished.remove(on_level_complete);
    GM.data.config.on_difficulty_changed.remove(select_difficulty_icon);
  }

  public override void init()
  {
    // Subscriptions are added only on the first init; registering in Scenes.to_unload lets unload
    // remove them.
    if (!init_complete)
    {
      GM.scene.spawner.on_level_started.add(update_next_level_button);
      GM.scene.spawner.on_level_finished.add(on_level_complete);
      GM.data.config.on_difficulty_changed.add(select_difficulty_icon);

      Scenes.to_unload.Add(this);
    }

    base.init();

    select_difficulty_icon();
   
    update_auto_level();

    update_next_level_button();
    signal.toggle(GM.scene.spawner.level_complete);
  }

  private void OnEnable()
  {
    select_difficulty_icon();

    update_auto_level();

    update_next_level_button();
  }

  /// <summary>
  /// Обновить спрайты иконок уровней
  /// </summary>
  public void select_difficulty_icon()
  {
    for (int i = 0; i < difficulty_icons.Length; ++i)
    {
        // Every icon gets the same sprite, chosen by using the difficulty value as an index into
        // difficulty_sprites.
        difficulty_icons[i].get_renderer().sprite = difficulty_sprites[GM.data.config.get_difficulty()];
    }

  }

  public void change_auto_level()
  {
    // Flips whether the level repeats, then recolours the repeat button: normal material when on,
    // greyscale when off.
    GM.data.config.repeat_level = !GM.data.config.repeat_level;
    update_auto_level();
  }

  private void update_auto_level()
  {
    repeat_btn.get_renderer().sharedMaterial =
      GM.data.config.repeat_level ? GM.parameters.sprite_material : GM.parameters.greyscale;
  }

  private void on_level_complete(int level)
  {
    update_auto_level();
    update_next_level_button();
  }

  private void update_next_level_button()
  {

    // The signal and the button both follow level_complete, so they are shown and hidden together.
    signal.toggle(GM.scene.spawner.level_complete);


    next_level_button.gameObject.SetActive(GM.scene.spawner.level_complete);

  }
}
