/*
 * Displays one entry of offline loot: gold, a piece of equipment or a consumable, with a count.
 * The last shown equipment or consumable is kept so the hover tip matches it. When both are null,
 * the tip falls back to the gold text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Иконка, предствляющая предмет (монедки, вещи или расходники),
/// выпавший во время офлайна
/// </summary>
public class OfflineLootIcon : MonoBehaviour
{
  [SerializeField]
  private UIBounds bounds;
  [SerializeField]
  private BoundedIcon icon;
  [SerializeField]
  private TMP_Text count_field;
  [SerializeField]
  private Sprite gold_icon;
  [SerializeField]
  private LocalizedString gold_text;

  ConsumableModel consumable;
  Equipment equipment;

  public void show_item(OfflineLootWindow.OfflineItem item)
  {
    // Gold is checked first, then equipment before consumable; item counts are truncated to int.
    if (item.gold)
    {
      show_gold(item.count);
    }
    else
    {
      if (item.equipment != null)
        show_item(item.equipment, (int)item.count);
      else
      if (item.consumable != null)
        show_item(item.consumable, (int)item.count);
    }
  }

  public void show_gold(double count)
  {
    icon.set_icon(gold_icon);
    count_field.text = Numbers.write_number(count);
    // Gold always shows its amount, even an amount of 1.
    count_field.gameObject.SetActive(true);
    this.consumable = null;
    this.equipment = null;
  }

  public void show_item(Equipment equipment_item, int count)
  {
    this.equipment = equipment_item;
    // Clears the consumable so OnMouseEnter shows this equipment's tip.
    this.consumable = null;

    icon.set_icon(equipment.get_model().get_icon(), equipment.get_model().get_border_padding());
    // A count of 1 or less hides the number.
    if (count > 1)
    {
      count_field.text = Numbers.write_number(count);
      count_field.gameObject.SetActive(true);
    }
    else
    {
      count_field.gameObject.SetActive(false);
    }
  }

  public void show_item(ConsumableModel model, int count)
  {

    this.consumable = model;
    // Clears the equipment so the hover tip describes this consumable.
    this.equipment = null;

    icon.set_icon(model.get_icon(), model.get_border_padding());
    if (count > 1)
    {
      count_field.text = Numbers.write_number(count);
      count_field.gameObject.SetActive(true);
    }
    else
    {
      count_field.gameObject.SetActive(false);
    }
  }

  private void OnMouseEnter()
  {
    // All three kinds of tip use pivot (0,1) and origin (0,0) against this icon's bounds.
    if (equipment != null)
      equipment.show_tip(UI.tip, bounds.bounds, new Vector2(0, 1), new Vector2(0, 0));

    else
    if (consumable != null)
      consumable.show_tip(UI.tip, bounds.bounds, new Vector2(0, 1), new Vector2(0, 0));

    else
    {
      UI.tip.show_quick_text(gold_text.value, bounds.bounds, new Vector2(0, 1), new Vector2(0, 0));
    }
  }

  private void OnMouseExit()
  {
    UI.tip.hide();
  }

}
