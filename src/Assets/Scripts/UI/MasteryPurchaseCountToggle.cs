/*
 * Shows and cycles how many mastery purchases one click buys: 1, 10, 25, 100 or max. update_view
 * reads the count from the config and picks the matching localized tip. The tip is redrawn while
 * the pointer is over the control.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Тоггл, выбирающий число максимальных мастерствокупок
/// </summary>
public class MasteryPurchaseCountToggle : MonoBehaviour
{
  /// <summary>
  /// Label shown when the mode is int.MaxValue.
  /// </summary>
  private const string max = "max";

  [SerializeField]
  private UIBounds bounds;
  [SerializeField]
  private TMP_Text count_field;
  [SerializeField]
  private LocalizedString buy_1_tip;
  [SerializeField]
  private LocalizedString buy_10_tip;
  [SerializeField]
  private LocalizedString buy_25_tip;
  [SerializeField]
  private LocalizedString buy_100_tip;
  [SerializeField]
  private LocalizedString buy_max_tip;

  [SerializeField]
  private Vector2 tip_pivot;
  [SerializeField]
  private Vector2 tip_origin;

  /// <summary>
  /// Tip for the current mode; it stays unchanged if the config returns a count outside the five
  /// known values.
  /// </summary>
  LocalizedString current_tip;
  private void Start()
  {
    update_view();
  }

  private bool mouse_in;
  private void OnDisable()
  {
    // Cleared on disable so that update_view does not redraw a tip for a hidden control.
    mouse_in = false;
  }

  private void update_view()
  {
    int count = GM.data.config.get_mastery_mode();
    // int.MaxValue is displayed as the max label and every other count as a number.
    count_field.text = count == int.MaxValue ? max : (count.ToString());
    if (count == 1)
      current_tip = buy_1_tip;
    else if (count == 10)
      current_tip = buy_10_tip;
    else if (count == 25)
      current_tip = buy_25_tip;
    else if (count == 100)
      current_tip = buy_100_tip;
    else if (count == int.MaxValue)
      current_tip = buy_max_tip;

    if (mouse_in) UI.tip.show_quick_text(current_tip.value, bounds.bounds, tip_pivot, tip_origin);

  }

  /// <summary>
  /// Переключить тоггл
  /// </summary>
  /// <param name="forward"> вперёд true или назад false</param>
  public void toggle(bool forward)
  {
    // The config moves to the next or previous mode; the view is then redrawn from the new value.
    GM.data.config.toggle_mastery_mode(forward);
    update_view();
  }

  private void OnMouseEnter()
  {
    mouse_in = true;
    UI.tip.show_quick_text(current_tip.value, bounds.bounds, tip_pivot, tip_origin);

  }
  private void OnMouseExit()
  {
    mouse_in = false;
    UI.tip.hide();
  }
}
