/*
 * Shows the player's equipment and consumables in a scrolling grid filtered by a tab mode,
 * together with a row of equipped slots, a trashcan and a settings panel. Inventory events
 * subscribed in init keep the list, slots and tab markers current until unload removes them. Each
 * mode setter goes through on_mode_change, which switches panels, clears tab markers and rebuilds
 * the filtered list that ItemWindowRow reads through get_filtered. A drag starts in pickup_item
 * and is tracked in Update while the left mouse button is held. It ends in release_item, which
 * equips, sells or swaps the item depending on where the icon lands, and when no drag is active
 * Update runs one autosell check per frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Окно показа вещей
/// </summary>
public class InventoryWindow : Window, IOnSceneUnload
{

  /// <summary>
  /// Tab filters. Their numeric order matches the button_graphics indices built in init_buttons,
  /// and btn_signals for the first five, so casting a mode to int picks its button.
  /// </summary>
  public enum ShowMode
  {

    all,
    rings,
    necks,
    weapons,
    consumables,
    settings
  }

  [SerializeField]
  private ScrollList list;
  [SerializeField]
  private GameObject settings;
  [SerializeField]
  private UIGrid slot_grid;
  /// <summary>
  /// Number of item buttons per scroll row; update_list divides the filtered item count by it to
  /// get the row count.
  /// </summary>
  [SerializeField]
  private int list_row_size;
  [SerializeField]
  private ItemSlotButton[] slots;
  [SerializeField]
  private BoundedIcon dragged_icon;
  [SerializeField]
  private ItemTrashcan trashcan;
  [SerializeField]
  private BoundedIcon removed_icon;

  [Header("buttons")]
  [SerializeField]
  private GameObject all_item_btn;
  [SerializeField]
  private GameObject weapons_btn;
  [SerializeField]
  private GameObject necks_btn;
  [SerializeField]
  private GameObject rings_btn;

  [SerializeField]
  private GameObject settings_btn;

  [SerializeField]
  private GameObject cunsumables_btn;
  /// <summary>
  /// Shared marker, started when a tab gets a new item while the window is hidden and stopped once
  /// no tab marker is active.
  /// </summary>
  [SerializeField]
  private ButtonSignal signal;

  /// <summary>
  /// One renderer array per tab button, indexed like ShowMode; update_buttons swaps their material
  /// to mark the active tab.
  /// </summary>
  [SerializeField]
  private SpriteRenderer[][] button_graphics;
  /// <summary>
  /// New-item markers for the all, rings, necks, weapons and consumables tabs, indexed by ShowMode;
  /// settings has no entry.
  /// </summary>
  private ButtonSignal[] btn_signals;


  private ShowMode mode;
  /// <summary>
  /// Item being dragged. While it is non-null, Update keeps moving dragged_icon and waits for the
  /// mouse release.
  /// </summary>
  private Equipment picked_item;
  private Equipment removed_item;
  


  /// <summary>
  /// In forge mode a click dispatches on_equipment_click instead of starting a drag, and tab
  /// markers and trashcan clicks are ignored.
  /// </summary>
  [SerializeField]
  private bool is_forge = false;
  private bool debuff_enabled;
  /// <summary>
  /// Items for the current mode, rebuilt by filter_items; rows read it by index through
  /// get_filtered.
  /// </summary>
  private List<IInventoryItem> icons_to_show = new List<IInventoryItem>();
  public readonly EventDispatcher<Equipment> on_equipment_click = new EventDispatcher<Equipment>();


  /// <summary>
  /// Removes the three inventory subscriptions added in init; init registers this window in
  /// Scenes.to_unload.
  /// </summary>
  public void unload()
  {
    GM.data.inventory.on_inventory_changed.remove(on_item_added_removed);
    GM.data.inventory.on_slot_changed.remove(update_slot);
    GM.data.inventory.on_new_item.remove(on_new_item);
  }

  public override void init()
  {
    // Handlers are added only on the first init, so repeated init calls do not subscribe them
    // twice.
    if (!init_complete)
    {
      GM.data.inventory.on_inventory_changed.add(on_item_added_removed);
      GM.data.inventory.on_slot_changed.add(update_slot);
      GM.data.inventory.on_new_item.add(on_new_item);

      Scenes.to_unload.Add(this);
    }

    base.init();
    gameObject.SetActive(false);
    init_buttons();
    // The order must match ShowMode values 0 to 4, because mark_new_item and unmark_new_item index
    // this array with a cast mode.
    btn_signals = new ButtonSignal[5];
    btn_signals[0] = all_item_btn.GetComponentInChildren<ButtonSignal>();
    btn_signals[1] = rings_btn.GetComponentInChildren<ButtonSignal>();
    btn_signals[2] = necks_btn.GetComponentInChildren<ButtonSignal>();
    btn_signals[3] = weapons_btn.GetComponentInChildren<ButtonSignal>();
    btn_signals[4] = cunsumables_btn.GetComponentInChildren<ButtonSignal>();
    // Applies the default tab, which also sets the panels and the button materials.
    set_mode_all();
  }

  public void init_buttons()
  {
    button_graphics = new SpriteRenderer[6][];
    button_graphics[0] = all_item_btn.GetComponentsInChildren<SpriteRenderer>();
    button_graphics[1] = rings_btn.GetComponentsInChildren<SpriteRenderer>();
    button_graphics[2] = necks_btn.GetComponentsInChildren<SpriteRenderer>();
    button_graphics[3] = weapons_btn.GetComponentsInChildren<SpriteRenderer>();
    button_graphics[4] = cunsumables_btn.GetComponentsInChildren<SpriteRenderer>();
    button_graphics[5] = settings_btn.GetComponentsInChildren<SpriteRenderer>();
    update_buttons();
  }

  /// <summary>
  /// Обновить состояние кнопок
  /// </summary>
  private void update_buttons()
  {

    for (int i = 0; i < button_graphics.Length; ++i)
    {

      // The active tab gets the normal sprite material and the others get greyscale; in rings mode
      // only index 1 is coloured.
      Material mat = mode == (ShowMode)(i) ? GM.parameters.sprite_material : GM.parameters.greyscale;

      for (int j = 0; j < button_graphics[i].Length; ++j)
        button_graphics[i][j].sharedMaterial = mat;

    }

  }

  private void on_new_item(IInventoryItem item)
  {
    // Markers are raised only while the window is hidden, and only for a tab other than the
    // current one.
    if (!gameObject.activeSelf)
    {
      if (mode != item.get_mode())
      {
        mark_new_item((int)item.get_mode());
        signal.start();
      }

    }
  }

  /// <summary>
  /// Смена фильтра
  /// </summary>
  private void on_mode_change()
  {
    if (mode != ShowMode.settings)
    {
      settings.SetActive(false);
      list.gameObject.SetActive(true);
      slot_grid.gameObject.SetActive(true);
      if (!is_forge)
      {
        // Opening a tab clears its own marker; the shared signal stops only if no other tab marker
        // is still active.
        unmark_new_item((int)mode);
        bool flag = false;
        for (int i = 0; i < btn_signals.Length && !flag; ++i)
          flag |= btn_signals[i].is_active;

        if (!flag)
          signal.stop();

      }

      update_list();
      list.reset();
    }

    else
    {
      // Settings mode hides the list and the slot grid and leaves the filtered list and the tab
      // markers unchanged.
      settings.SetActive(true);
      list.gameObject.SetActive(false);
      slot_grid.gameObject.SetActive(false);
    }
    update_buttons();
  }

  public void mark_new_item(int index)
  {
    if (!is_forge)
      btn_signals[index].start();
  }

  public void unmark_new_item(int index)
  {
    if (!is_forge)
      btn_signals[index].stop();
  }

  public void set_mode_all()
  {
    mode = ShowMode.all;
    on_mode_change();
  }

  public void set_mode_rings()
  {
    mode = ShowMode.rings;
    on_mode_change();
  }

  public void set_mode_necks()
  {
    mode = ShowMode.necks;
    on_mode_change();
  }

  public void set_mode_weapons()
  {
    mode = ShowMode.weapons;
    on_mode_change();
  }

  public void set_mode_consumables()
  {
    mode = ShowMode.consumables;
    on_mode_change();

  }

  public void set_mode_settings()
  {

    mode = ShowMode.settings;
    on_mode_change();

  }
  
  public int icons_count { get { return icons_to_show.Count; } }

  /// <summary>
  /// Обновить список предметов в окне
  /// </summary>
  public void update_list()
  {
    // Does nothing while the game object is inactive; show() calls it again after base.show().
    if (!gameObject.activeSelf)
      return;
    filter_items();
    // The row count is rounded up: 13 items at 4 per row give 3 full rows, plus 1 for the
    // remainder, so 4 rows.
    int count = icons_to_show.Count / list_row_size;

    if(icons_to_show.Count % list_row_size!=0) count++;
    list.change_count(count);
  }

  /// <summary>
  /// Добавить в список все предметы
  /// </summary>
  private void pull_all_items()
  {

    for (int i = 0; i < GM.data.inventory.equipment_count; ++i)
    {
      icons_to_show.Add(GM.data.inventory.get_equipment(i));
    }

  }
  /// <summary>
  /// Добавить в список только определённые предметы
  /// </summary>
  private void filter_items()
  {

    icons_to_show.Clear();
    if (mode == ShowMode.consumables)
    {
      // Consumables are looked up by model index and listed only when the entry exists and its
      // count is positive.
      for (int i = 0; i < GM.models.consumables.count; ++i)
      {
        var item = GM.data.inventory.get_item(i);
        if (item != null)
          if (item.count > 0)
            icons_to_show.Add(item);

      }

    }

    else
    {
      // The default type is used only when add_all is false; all mode adds every equipment item
      // whatever its slot.
      EquipmentModel.SlotType type = EquipmentModel.SlotType.ring;
      bool add_all = false;

      if (mode == ShowMode.all) add_all = true;

      else if (mode == ShowMode.rings)
      {
        type = EquipmentModel.SlotType.ring;
      }
      else
      if (mode == ShowMode.necks)
      {
        type = EquipmentModel.SlotType.neck;
      }
      else
      if (mode == ShowMode.weapons)
      {
        type = EquipmentModel.SlotType.weapon;
      }


      for (int i = 0; i < GM.data.inventory.equipment_count; ++i)
      {
        Equipment eq = GM.data.inventory.get_equipment(i);
        if (add_all || eq.model.get_slot() == type)
          icons_to_show.Add(eq);

      }
    }
  }

  public IInventoryItem get_filtered(int index)
  {

    // An out-of-range index returns null, which ItemWindowRow treats as an empty cell.
    if (index >= 0 && index < icons_to_show.Count)
      return icons_to_show[index];

    return null;
  }

  private void update_slot(int index)
  {

    // Redraws the changed slot button, then rebuilds the filtered list.
    slots[index].update_slot();
    update_list();

  }

  private void update_all_slots()
  {
    for (int i = 0; i < slots.Length; ++i)

      slots[i].update_slot();
  }

  private void on_item_added_removed()
  {
    // Applies or removes the inventory debuff according to is_debuff_count, then refreshes the
    // list and runs one autosell step.
    if (GM.data.inventory.is_debuff_count)
      GM.data.buffs.activate_buff(GM.parameters.inventory_debuff);
    else
      GM.data.buffs.remove(GM.parameters.inventory_debuff);
    update_list();
    autosell_update();
  }
  /// <summary>
  /// Показать окно
  /// </summary>
  public override void show()
  {
    base.show();
    update_list();
    update_all_slots();
  }

  public void pickup_item(Equipment item)
  {
    if (item == null) return;
    if (!is_forge)
    {
      picked_item = item;

      this.dragged_icon.transform.position = GM.mouse_position;
      this.dragged_icon.set_icon(item.get_icon());
      dragged_icon.gameObject.SetActive(true);
    }
    else
    {
      on_equipment_click.dispatch(item);
    }
  }

  private void release_item()
  {
    if (picked_item == null) return;

    // Picks the slot whose centre is nearest the release point; only that slot is then tested for
    // overlap.
    float min_distance = float.MaxValue;
    Vector3 release_pos = dragged_icon.transform.position;
    int target_index = -1;
    for (int i = 0; i < slots.Length; ++i)
    {
      float distance = (release_pos - slots[i].transform.position).magnitude;
      if (distance < min_distance)
      {
        min_distance = distance;
        target_index = i;
      }
    }
    // Targets are checked in this order: nearest equipment slot, trashcan, then an item button in
    // the list. The first overlap wins.
    if (target_index >= 0 && Matan.overlap(dragged_icon.bounds, slots[target_index].get_bounds()))
      GM.data.inventory.insert_slot(target_index, picked_item);
    else
    if (Matan.overlap(dragged_icon.bounds, trashcan.get_bounds()))
    {
      trashcan.remove_item(picked_item);
    }

    else
    {
      // Finds the row under the release point and the button inside it. The swap happens only if
      // that button holds Equipment and the dragged icon overlaps its bounds.
      ItemWindowRow row = list.bounds_system.get_item<ItemWindowRow>(release_pos);
      if (row != null)
      {
        ItemButton btn = row.bounds_system.get_item<ItemButton>(release_pos);
        if (btn != null)
          if (btn.get_item() != null)
            if (Matan.overlap(dragged_icon.bounds, btn.bounds))
            {

              Equipment eq = btn.get_item() as Equipment;
              if (eq != null)
                GM.data.inventory.swap(picked_item, eq);

              // Rebuilds the filtered list and re-sends row indexes so the rows redraw the swapped
              // items.
              filter_items();
              list.dispatch_indexes();

            }
      }

    }
    // The drag ends in every case, even when the icon landed on no target.
    dragged_icon.gameObject.SetActive(false);
    picked_item = null;
  }

  public void remove_item_click(Equipment item)
  {
    // Ignored in forge mode and while an item is being dragged.
    if (is_forge) return;
    if (picked_item == null)
      if (item != null)
      {
        trashcan.remove_item(item);
      }
  }

  private void Update()
  {

    if (picked_item != null)
    {
      // The drag ends on the first frame the left button is no longer held.
      if (!Input.GetMouseButton(0))
      {
        release_item();
      }

      else dragged_icon.transform.position = GM.mouse_position;

    }
    else
    {
      // When the autosell setting is non-zero, one inventory item is checked per frame.
      if (GM.data.config.autosell != 0)
        if (GM.data.inventory.equipment_count > 0)
          autosell_update();
    }
  }


  /// <summary>
  /// Round-robin position in the inventory for autosell, kept between calls.
  /// </summary>
  int autosell_index;
  private void autosell_update()
  {
    if (GM.data.inventory.equipment_count == 0) return;
    // Wraps to 0 at the end or after the inventory shrinks; with 3 items the index runs 0, 1, 2,
    // 0.
    if (autosell_index >= GM.data.inventory.equipment_count)
      autosell_index = 0;

    Equipment eq = GM.data.inventory.get_equipment(autosell_index);
    // Sells only an item that is unequipped (slot below 0), not blocked from autosell, below the
    // configured sell level, and whose tier passes Matan.is_flag against the autosell value.
    if (eq.slot < 0)
      if(!eq.block_autosell)
      if(eq.get_level()<GM.data.config.sell_level)
      if (Matan.is_flag((int)eq.model.get_tier(), GM.data.config.autosell))
        trashcan.remove_item(eq);

    // Advances even after a sale, so the next call looks at the next index.
    autosell_index++;
  }

  /// <summary>
  /// Editor menu action that fills slots from the child ItemSlotButton components.
  /// </summary>
  [ContextMenu("collect slots")]
  private void collect_slots()
  {
    slots = GetComponentsInChildren<ItemSlotButton>();
  }
}
