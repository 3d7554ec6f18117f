/*
 * Sells equipment that is dropped or clicked into it and keeps the last sold item so it can be
 * bought back; each new removal replaces that item. Its hover tip shows a default prompt when it
 * is empty and the removed item's details otherwise.
 */
using UnityEngine;

/// <summary>
/// Мусорка, куда выбрасывают предметы
/// </summary>
public class ItemTrashcan : MonoBehaviour
{

  [SerializeField]
  private BoundedIcon item_icon;
  [SerializeField]
  private UIBounds bounds;

  private Equipment removed_item;
  /// <summary>
  /// Cost recorded at sale time. buy_out compares gold against this value but deducts the item's
  /// current get_cost().
  /// </summary>
  private double return_cash;
  private bool is_pointer_in;
  public Bounds get_bounds() { return bounds.bounds; }

  private void OnMouseEnter()
  {
    is_pointer_in = true;
    show_tip();
  }
  private void OnMouseExit()
  {
    is_pointer_in = false;
    hide_tip();
  }

  /// <summary>
  /// Обратно выкупить предмет из мусорки
  /// </summary>
  public void buy_out()
  {
    if (removed_item == null) return;

    // Buying back needs at least the recorded cost in gold; otherwise nothing happens.
    if (return_cash <= GM.data.gold.get_value())
    {
      GM.data.gold.change_value(-removed_item.get_cost());
      GM.data.inventory.add(removed_item);

      removed_item = null;
      item_icon.set_icon(null);
      GM.sounds.play_coins();

      // Redraws the tip while hovering, since the trashcan is now empty.
      if (is_pointer_in)
        show_tip();
    }

  }

  public void remove_item(Equipment item)
  {
    removed_item = item;
    item_icon.set_icon(removed_item.get_icon());

    return_cash = item.get_cost();
    GM.data.inventory.sell_equipment(item);

    if (is_pointer_in)
      show_tip();

    GM.sounds.play_coins();
    FloatingText ft = UI.text.show_gold(transform.position, return_cash);
    if (ft != null)
      ft.set_order(200);
  }

  private void show_tip()
  {
    if (removed_item == null)
      UI.tip.show_quick_text(
        LocalController.get_string("default", "remove_item"),
        bounds.bounds,
        new Vector2(0.5f, 0),
        new Vector2(0.5f, 1.1f));

    else
      Equipment.show_tip_removed(UI.tip, removed_item, get_bounds());
  }

  private void hide_tip()
  {
    UI.tip.hide(); ;
  }
}
