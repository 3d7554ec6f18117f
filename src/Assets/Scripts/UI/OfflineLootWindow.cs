/*
 * Shows what was earned while offline and credits it to the save when the window opens. show
 * builds entries from GM.data.offline_loot (gold, topazes, sapphires, then each piece of
 * equipment), adds the same amounts to the player's gold and inventory, and clears offline_loot.
 * update_list pages OfflineLootIcon instances through the entries starting at min_index, and
 * scroll moves that page with clamping.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Окно, которое показывает общий лут и полученные предметы после отсутствия во время оффлайна
/// </summary>
public class OfflineLootWindow : MonoBehaviour
{

  [SerializeField]
  private TMP_Text message_field; 
  [SerializeField]
  private LocalizedString message;
  [SerializeField]
  private UIGrid grid;
  [SerializeField]
  private GameObject left_arrow;
  [SerializeField]
  private GameObject right_arrow;
  [SerializeField]
  private ConsumableModel sapphire_model;
  [SerializeField]
  private ConsumableModel topaz_model;
  [SerializeField]
  private OfflineLootIcon[] icons;

  /// <summary>
  /// Entries built by show; update_list draws them from min_index onward.
  /// </summary>
  List<OfflineItem> items;
  OfflineLoot loot;
	/// <summary>
	/// Index of the entry shown in the first icon.
	/// </summary>
	int min_index;

  public class OfflineItem
  {
    public bool gold;
    public double count;
    public Equipment equipment;
    public ConsumableModel consumable;
  }

  public void show()
  {
    gameObject.SetActive(true);

    loot = GM.data.offline_loot;
    Debug.Log("sho sho");
    if (loot!=null)
    {
      // The message template takes the formatted offline duration as its only argument.
      message_field.text = string.Format(message.value, Numbers.convert_time_units(loot.time));

      items = new List<OfflineItem>();
      min_index = 0;

      // Call order sets display order: gold, topazes, sapphires, then equipment, with a count of 1
      // for each equipment piece.
      add_item(null, null, loot.gold);
      add_item(null, topaz_model, loot.topazes);
      add_item(null, sapphire_model, loot.sapphiers);
      if (loot.items != null)
        for (int i = 0; i < loot.items.Count; ++i)
          add_item(loot.items[i], null, 1);

      // Loot is credited only when at least one entry has a count of 1 or more; otherwise the
      // window closes at once.
      if (items.Count > 0)
      {
        update_list();
        PlayerSave save = GM.data;
        if (loot.gold > 0)
        {
          save.gold.change_value_offline(loot.gold);
        }
        if (loot.sapphiers > 0)
        {
          // Gem counts are truncated to int when added to the inventory.
          save.inventory.add(sapphire_model, (int)loot.sapphiers);
        }
        if (loot.topazes > 0)
        {
          save.inventory.add(topaz_model, (int)loot.topazes);
        }
        if (loot.items != null)
          for (int i = 0; i < loot.items.Count; ++i)
            save.inventory.add(loot.items[i]);

      }
      else
      {
        gameObject.SetActive(false);
      }

      // Cleared so the same loot is not shown or credited again on a later call.
      GM.data.offline_loot = null;
    }else gameObject.SetActive(false);
  }

  public void close()
  {
    gameObject.SetActive(false);
  }

  private void add_item(Equipment equipment, ConsumableModel consumable, double count)
  {
    // Counts below 1 are dropped, so a zero gold or gem amount gets no icon.
    if (count < 1)
      return;

    OfflineItem item = new OfflineItem();
    // An entry with neither equipment nor a consumable is treated as gold.
    item.gold = equipment == null && consumable == null;
    item.equipment = equipment;
    item.consumable = consumable;
    item.count = count;
    items.Add(item);
  }

  private void update_list()
  {

    for (int i = 0; i < icons.Length; ++i)
    {
      int index = i + min_index;
      if (index < items.Count)
      {
        icons[i].gameObject.SetActive(true);
        icons[i].show_item(items[index]);
      }
      else
      {
        icons[i].gameObject.SetActive(false);
      }
    }

    // Both arrows appear together whenever there are more entries than icons.
    left_arrow.SetActive(items.Count > icons.Length);
    right_arrow.SetActive(items.Count > icons.Length);
    // The grid is rebuilt after icon visibility changes so that it lays out only the active icons.
    grid.rebuild();
  }


  public void scroll(int direction)
  {


    min_index += direction;
    int count = items.Count - icons.Length;

    // Clamped so the last page stays full: 7 entries with 5 icons allow min_index 0 to 2, and with
    // fewer entries than icons it stays at 0.
    min_index = Mathf.Clamp(min_index, 0, Mathf.Max(0, count));
    update_list();
  }

  [ContextMenu("collect")]
  private void collect()
  {
    // Editor menu action that collects child icons, including inactive ones.
    icons = GetComponentsInChildren<OfflineLootIcon>(true);
  }
}
