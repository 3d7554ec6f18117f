/*
 * Drag-and-drop screen for putting abilities into slots. init creates one slot button per
 * AbilitySave.max_slots and subscribes to the ability data events, registering itself so unload
 * removes them. List rows read abilities through get_available_ability. pickup_item starts a drag,
 * and Update moves the icon with the mouse. When the left button is released, release_item drops
 * the ability on the nearest visible slot it overlaps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class AbilitySelectWindow : Window, IOnSceneUnload
{
    [SerializeField] private ScrollList list;
    [SerializeField] private int list_row_size = 5;
    [SerializeField] private BoundedIcon dragged_icon;
    [SerializeField] private AbilitySlotButton slot_prefab;
    [SerializeField] private UIGrid slot_grid;
    [SerializeField] private ActiveAbilityPanel active_panel;
    [SerializeField] private ButtonSignal signal;

    private AbilitySlotButton[] slots;
    private List<IAbilitySlot> slots_bounds;
    private Ability picked_ability;
    private List<Ability> all;

    private void OnEnable()
    {
        // Clears a drag left over from the previous opening, so Update does not resume it.
        this.picked_ability = null;
    }

    public void unload()
    {
        GM.data.abilities.on_slot_changed.remove(update_slot);
        GM.data.abilities.on_item_added.remove(on_ability_added);
        GM.data.abilities.slot_count_changed.remove(rebuild_slots);
    }

    public override void init()
    {
        // Handlers are subscribed only on the first init; later calls skip this block.
        if (!init_complete)
        {
            GM.data.abilities.on_slot_changed.add(update_slot);
            GM.data.abilities.on_item_added.add(on_ability_added);
            GM.data.abilities.slot_count_changed.add(rebuild_slots);
            Scenes.to_unload.Add(this);
        }

        base.init();
        gameObject.SetActive(false);
        slots_bounds = new List<IAbilitySlot>();
        // Button i keeps slot index i, so update_slot(i) addresses buttons by slot number.
        slots = new AbilitySlotButton[AbilitySave.max_slots];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Instantiate(slot_prefab, slot_grid.transform);
            slots[i].index = i;
        }
        this.all = GM.data.abilities.get_managable();
    }

    public override void show()
    {
        base.show();
        this.update_list();
        this.rebuild_slots();
        this.signal.stop();
    }

    private void select_ability(int ability_index, int slot)
    {
        // The weapon slot never takes a dragged ability; update_slot also hides its button.
        if (slot == AbilitySave.weapon_slot)
        {
            Debug.LogError("It is weapon slot");
            return;
        }
        var active = GM.data.abilities.get_active(slot);
        // An ability still on cooldown cannot be replaced, so the drop is ignored.
        if (active != null && !active.cooldown.is_ready)
        {
            return;
        }
        GM.data.abilities.select_ability(ability_index, slot);
    }


    private void update_list()
    {
        // `all` is refreshed even while the window is hidden, which keeps get_available_ability
        // current; only the row count waits until the window is active.
        this.all = GM.data.abilities.get_managable();

        if (!gameObject.activeSelf)
        {
            return;
        }

        // Rows round up: 12 abilities in rows of 5 give 12 / 5 = 2, plus one partial row, so 3.
        int rows_count = all.Count / list_row_size;

        if (all.Count % list_row_size != 0)
        {
            rows_count += 1;
        }        

        list.change_count(rows_count, false);
    }

    public Ability get_available_ability(int index)
    {
        if (index >= 0 && index < all.Count)
        {
            return all[index];
        }

        return null;
    }

    public void on_ability_added(Ability ability)
    {
        this.signal.start();
        this.update_list();
    }

    private void rebuild_slots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            update_slot(i);
        }
        slot_grid.rebuild();
    }

    private void update_slot(int index)
    {
        if (index == AbilitySave.weapon_slot)
        {
            slots[index].gameObject.SetActive(false);
        }
        else
        {
            slots[index].update_slot();
        }
    }

    public void pickup_item(int ability_index)
    {
        this.picked_ability = GM.data.abilities.get_item(ability_index);
        if (this.picked_ability != null)
        {
            dragged_icon.transform.position = GM.mouse_position;
            dragged_icon.set_icon(this.picked_ability.get_icon());
            dragged_icon.gameObject.SetActive(true);
        }
    }

    private void release_item()
    {
        if (this.picked_ability == null) 
        { 
            return; 
        }

        float min_dist = float.MaxValue;
        Vector3 pos = dragged_icon.transform.position;
        // slots_bounds is reused between drops. It lists the active panel's slots first, then this
        // window's buttons, and the loop keeps the nearest active one by 2D distance.
        slots_bounds.Clear();
        slots_bounds.AddRange(active_panel.get_slots());
        slots_bounds.AddRange(slots);
        int min_index = -1;
        for (int i = 1; i < slots_bounds.Count; i++)
        {
            if (!slots_bounds[i].get_object().activeSelf)
            {
                continue;
            }
            float dist = ((Vector2)pos - (Vector2)slots_bounds[i].get_object().transform.position).magnitude;
            if (dist < min_dist)
            {
                min_dist = dist;
                min_index = i;
            }
        }

        // Being nearest is not enough: the dragged icon's bounds must also overlap that slot,
        // otherwise nothing is assigned.
        if (min_index >= 0 && Matan.overlap(dragged_icon.bounds, slots_bounds[min_index].get_bounds()))
        {
            // The ability is passed by its model tid, and the target by the slot's own index
            // rather than its position in slots_bounds.
            select_ability(this.picked_ability.model.tid, slots_bounds[min_index].get_slot_index());
        }

        dragged_icon.gameObject.SetActive(false);
        this.picked_ability = null;
    }

    public void SelectAbilitySet(int index)
    {
        GM.data.abilities.select_set(index);
    }

    private void Update()
    {
        if (this.picked_ability != null)
        {
            if (!Input.GetMouseButton(0))
            {
                release_item();
            }
            else
            {
                dragged_icon.transform.position = GM.mouse_position;
            }
        }
    }
}
