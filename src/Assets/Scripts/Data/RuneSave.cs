/*
 * Keeps the player's owned runes in the base table, which is sized by the ability model count and
 * indexed by tid, and in map. It also keeps a fixed array of five equip slots. current_count is
 * how many slots are open, and active_count counts filled slots. Inserting into or clearing a slot
 * activates or deactivates that rune and dispatches on_slot_changed with the slot index. restore
 * rebuilds the slot array from each rune's saved is_active and slot, and a newly added rune drops
 * into the first empty open slot, if there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class RuneSave : ItemDataSave<Rune>
{
    /// <summary>
    /// Both bounds are equal; only add_slot and remove_slot move current_count away from five.
    /// </summary>
    public const int max_slots = 5;
    public const int min_slots = 5;

    /// <summary>
    /// Not serialized; restore rebuilds it from each rune's own slot and is_active.
    /// </summary>
    [NonSerialized]
    private Rune[] active;
    public readonly EventDispatcher<int> on_slot_changed = new EventDispatcher<int>();

    /// <summary>
    /// Kept equal to the number of filled slots because insert_slot is only ever called on an empty
    /// or freshly cleared slot.
    /// </summary>
    public int active_count { get; private set; }
    public int current_count { get; private set ; }

    protected override void create_tables()
    {
        active = new Rune[max_slots];
        table = new Rune[GM.models.abilities.count];
        map = new Dictionary<int, Rune>();
    }

    public override void add(Rune item)
    {
        base.add(item);
        try_insert_rune(item.model.tid);
    }

    public void add_slot()
    {
        // Opens the next slot and reactivates any rune already parked there. Callers must keep
        // current_count below max_slots, or the array index throws.
        ++current_count;
        var rune = active[current_count - 1];
        if (rune != null)
        {
            rune.activate(current_count - 1);
        }
    }

    public void remove_slot()
    {
        // Deactivates the rune in the last open slot but leaves it in active, so add_slot can
        // bring it back. Requires current_count above zero.
        var rune = active[current_count - 1];
        if (rune != null)
        {
            rune.deactivate();
        }
        --current_count;
    }

    public void update_abilities()
    {
        for (int i = 0; i < active.Length; ++i)
        {
            var rune = active[i];
            if (rune != null)
            {
                // Runes in closed slots still get their frame update, with false telling them that
                // their slot is closed.
                rune.update_frame(i < current_count);
            }
        }
    }

    public void reassemble()
    {
        for (int i = 0; i < current_count; ++i)
        {
            if (is_valid_slot(i))
            {
                active[i].reassemble();
                on_slot_changed.dispatch(i);
            }
        }
    }

    public Rune get_active(int slot)
    {
        // No range check: slot must be 0 to 4, and the result can be null.
        return active[slot];
    }

    public void use(int slot)
    {
        // Ignores out-of-range indices, closed slots and empty slots.
        if (slot >= 0 && slot < current_count && is_valid_slot(slot))
        {
            active[slot].use();
        }
    }

    public void try_insert_rune(int index)
    {
        var free_slot = get_free_slot();
        if (free_slot >= 0)
        {
            insert_slot(free_slot, index);
        }
    }

    public int get_free_slot()
    {
        // Only open slots are searched. Returns -1 when they are all filled, and an added rune
        // then stays owned but unequipped.
        for (int i = 0; i < current_count; ++i)
        {
            if (!is_valid_slot(i))
            {
                return i;
            }
        }
        return -1;
    }

    public int valid_slot_count()
    {
        int count = 0;
        for (int i = 0; i < current_count; ++i)
        {
            if (is_valid_slot(i))
            {
                ++count;
            }
        }
        return count;
    }

    public void select_ability(int tid, int slot)
    {
        if (!has(tid))
        {
            Debug.LogError("Player does not have ability");
            return;
        }
        if (compare_slot(slot, tid))
        {
            return;
        }

        // Remembers the displaced rune's tid so it can swap into the slot the selected ability
        // leaves.
        var save = is_valid_slot(slot) ? active[slot].model.tid : -1;
        clear_slot(slot);

        var idx = -1;
        // Scans all five slots, closed ones included. For example, choosing tid 7 for slot 0 while
        // slot 0 holds 3 and slot 2 holds 7 ends with 7 in slot 0 and 3 in slot 2.
        for (int i = 0; i < max_slots; ++i)
        {
            if (compare_slot(i, tid))
            {
                clear_slot(i);
                idx = i;
            }
        }
        insert_slot(slot, tid);
        // Swaps back only when a rune was displaced and the selected ability came from another
        // slot; otherwise the displaced rune is left unequipped.
        if (save > -1 && idx > -1)
        {
            insert_slot(idx, save);
        }
    }

    private void insert_slot(int slot, int index)
    {
        // index is an ability tid, and that rune must already be in table, or activate is called
        // on null.
        var rune = table[index];
        active[slot] = rune;
        rune.activate(slot);
        ++active_count;
        on_slot_changed.dispatch(slot);
    }

    private void clear_slot(int slot)
    {
        if (is_valid_slot(slot))
        {
            active[slot].deactivate();
            --active_count;
            active[slot] = null;
            on_slot_changed.dispatch(slot);
        }
    }

    public bool is_valid_slot(int slot)
    {
        // A rune without a model counts as an empty slot.
        return active[slot] != null && active[slot].model != null;
    }

    private bool compare_slot(int slot, int ability_index)
    {
        return is_valid_slot(slot) && active[slot].model.tid == ability_index;
    }

    public void deactivate_all()
    {
        for (int i = 0; i < current_count; ++i)
        {
            if (is_valid_slot(i))
            {
                active[i].deactivate();
            }
        }
    }

    public void activate_all()
    {
        for (int i = 0; i < current_count; ++i)
        {
            if (is_valid_slot(i))
            {
                active[i].activate(i);
            }
        }
    }

    public override void restore()
    {
        base.restore();
        active_count = 0;
        for (int i = 0; i < table.Length; ++i)
        {
            if (table[i] != null && table[i].is_active)
            {
                // Relies on each active rune's saved slot being 0 to 4.
                active[table[i].slot] = table[i];
                ++active_count;
            }
        }
    }

    public override void soft_reset()
    {
        map.Clear();
        // Reopens all five slots and empties every slot and the map, but keeps table entries,
        // unlike hard_reset.
        current_count = max_slots;
        active_count = 0;
        for (int i = 0; i < active.Length; ++i)
        {
            if (active[i] != null)
            {
                active[i].deactivate();
                active[i] = null;
            }
        }
    }

    public override void hard_reset()
    {
        map.Clear();
        current_count = max_slots;
        active_count = 0;
        for (int i = 0; i < active.Length; ++i)
        {
            if (active[i] != null)
            {
                active[i].deactivate();
                active[i] = null;
            }
        }
        // Hard reset also forgets every owned rune.
        for (int i = 0; i < table.Length; ++i)
        {
            table[i] = null;
        }
    }

}
