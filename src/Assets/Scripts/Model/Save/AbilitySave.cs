/*
 * Keeps the player's owned abilities in the base tid-indexed table and arranges some of them into
 * an ordered bar of active slots, of which only the first current_count are usable. Slot contents
 * are mirrored into one of three saved sets of ability tids, so select_set can swap whole
 * loadouts. During play, insert_slot and clear_slot keep active, the current set and active_count
 * in step and fire on_slot_changed. The active array is not serialized, so restore rebuilds it
 * from each ability's own slot after load and seeds set 0 from it the first time. Soft and hard
 * resets both return everything to min_slots with nothing owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AbilitySave: ItemDataSave<Ability>
{
	/// <summary>
	/// Carries the index of the slot whose content changed.
	/// </summary>
	public readonly EventDispatcher<int> on_slot_changed = new EventDispatcher<int>();
	public readonly EventDispatcher slot_count_changed = new EventDispatcher();
	public int active_count { get; private set; }
	public int current_count { get; private set; }
	public int ability_cost_multiplier { get; private set; }
	
	/// <summary>
	/// Each entry holds the ability tid for that slot position. clear_slot writes -1, and
	/// select_set only re-inserts entries greater than zero.
	/// </summary>
	[SerializeField] private Sets[] sets;
	[NonSerialized] private Ability[] active;
	/// <summary>
	/// Index of the selected set. It stays -1 until restore or select_set picks one, and
	/// insert_slot and clear_slot fall back to set 0 through Mathf.Max while it is -1.
	/// </summary>
	[SerializeField] private int set = -1;

	public const int weapon_slot = 0;
	public const int max_slots = 8;
	public const int min_slots = 2;
	
	/// <summary>
	/// Reused by get_managable on every call, so a caller must not hold the returned list across
	/// calls.
	/// </summary>
	private readonly List<Ability> managable = new List<Ability>();
	
	/// <summary>
	/// Runs from the base constructor and again after deserialization. Because of the ?? checks, a
	/// loaded sets array keeps its contents, while active and table start empty each time.
	/// </summary>
	protected override void create_tables()
	{
		active = new Ability[max_slots];
		table = new Ability[GM.models.abilities.count];
		map = new Dictionary<int, Ability>();
		current_count = min_slots;
		ability_cost_multiplier = 0;
		sets = sets ?? new Sets[3];
		
		for (int i = 0; i < sets.Length; i++)
		{
			sets[i] = sets[i] ?? new Sets(max_slots);
		}
	}

	public override void add(Ability item)
	{
		base.add(item);
		// A new ability goes straight into the first empty usable slot if there is one; otherwise
		// it stays owned but unslotted.
		try_insert_ability(item.model.tid);
		// Counts owned abilities whose model reports a special cost; restore recounts this from
		// scratch.
		if (item.model.is_special_cost())
			ability_cost_multiplier++;
	}

	/// <summary>
	/// Fills slot 0 with the first owned weapon in tid order, and only when slot 0 is empty. It
	/// writes active directly, so it does not call activate, touch sets or change active_count.
	/// </summary>
	public void ensure_weapon()
	{
		if (active[weapon_slot] == null)
		{
			for (int i = 0; i < table.Length && active[weapon_slot]==null; i++)
			{
				if(table[i] != null && table[i].model.is_weapon)
					active[weapon_slot] = table[i];
			}
		}
	}

	/// <summary>
	/// The new last usable index is current_count - 1. Going from 2 to 3 usable slots checks slot
	/// 2, and an ability left there by remove_slot is activated again.
	/// </summary>
	public void add_slot()
	{
		current_count++;
		Ability ability = active[current_count - 1];
		if (ability != null)
			ability.activate(current_count - 1);
		slot_count_changed.dispatch();
	}

	/// <summary>
	/// Deactivates the ability in the last usable slot but leaves it in active, so a later add_slot
	/// can bring it back.
	/// </summary>
	public void remove_slot()
	{
		Ability ability = active[current_count - 1];
		if (ability != null)
			ability.deactivate();
		current_count--;
		slot_count_changed.dispatch();
	}
	
	/// <summary>
	/// Ticks every slotted ability, including those beyond current_count, and passes whether its
	/// slot is currently usable.
	/// </summary>
	public void update_abilities()
	{
		for (int i = 0; i < active.Length; i++)
		{
			Ability ability = active[i];
			if (ability != null)
				ability.update_frame(i < current_count);
		}
	}

	public void reassemble()
	{
		for (int i = 0; i < current_count; i++)
		{
			if (is_valid_slot(i))
			{
				active[i].reassemble();
				on_slot_changed.dispatch(i);
			}
		}
	}
	
	public Ability get_active(int slot) => active[slot];
	
	public void use(int slot)
	{
		if(slot >= 0 && slot < current_count && is_valid_slot(slot))
			active[slot].use();
	}

	/// <summary>
	/// Walks the whole owned table, so abilities that are not slotted also cool down.
	/// </summary>
	public void reduce_cooldown_all(float amount, bool show_effect = true)
	{
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null && !table[i].cooldown.is_ready)
				table[i].cooldown.reduce(amount);
		}
		
		if(show_effect && GM.scene != null)
			GM.scene.gui.ability_panel.show_cd_effect();
	}
	
#region Ability sets
	public void try_insert_ability(int index)
	{
		int free_slot = get_free_slot();
		if(free_slot >= 0)
			insert_slot(free_slot, index);
	}
	
	/// <summary>
	/// Returns the first empty slot below current_count, or -1 when all usable slots are filled.
	/// </summary>
	public int get_free_slot()
	{
		for (int i = 0; i < current_count; i++)
		{
			if(!is_valid_slot(i))
				return i;
		}

		return -1;
	}

	public int valid_slot_count()
	{
		int n = 0;
		for (int i = 0; i < current_count; i++)
		{
			if(is_valid_slot(i))
				n++;
		}

		return n;
	}

	/// <summary>
	/// Re-selecting the current set does nothing. Otherwise each positive tid in the set is placed
	/// at its position through select_ability. Positions the set leaves empty keep whatever ability
	/// they already hold.
	/// </summary>
	public void select_set(int selected_set)
	{
		if (selected_set == set)
			return;
		
		set = selected_set;
		
		for (int i = 0; i < sets[set].count; i++)
		{
			if (sets[set][i] > 0)
			{
				select_ability(sets[set][i], i);
			}
		}
	}

	/// <summary>
	/// Places tid into slot, swapping when tid already sits elsewhere. Example: slot 1 holds A and
	/// slot 3 holds B, and select_ability(B, 1) runs. A is recorded as old_ability and slot 1 is
	/// cleared. B is then found in slot 3 and cleared there. B is inserted at 1 and A at 3. If tid
	/// was not slotted anywhere, the displaced ability is simply dropped from the bar.
	/// </summary>
	public void select_ability(int tid, int slot)
	{
		if (!has(tid))
		{
			Debug.LogError("Player does not have ability");
			return;
		}
			
		
		if (compare_slot(slot, tid))
			return;
		
		int old_ability = is_valid_slot(slot) ? active[slot].model.tid : -1;
		clear_slot(slot);
		int other_slot = -1;
		// Scans all max_slots, not only usable ones, so an ability sitting beyond current_count is
		// also moved.
		for (int i = 0; i < max_slots; i++)
		{
			if (compare_slot(i, tid))
			{
				clear_slot(i);
				other_slot = i;
			}
		}

		insert_slot(slot, tid);

		if (old_ability > -1 && other_slot > -1)
			insert_slot(other_slot, old_ability);
	}
	
	/// <summary>
	/// Expects an empty slot and an owned ability at table[index]. active_count is incremented
	/// unconditionally, so callers clear the slot first.
	/// </summary>
	private void insert_slot(int slot, int index)
	{
		Ability ability = table[index];
		active[slot] = ability;
		// Writing the tid into the selected set, or into set 0 before any set is chosen, keeps the
		// saved loadout matching the bar.
		sets[Mathf.Max(set, 0)][slot] = index;
		ability.activate(slot);
		active_count++;
		on_slot_changed.dispatch(slot);
	}

	private void clear_slot(int slot)
	{
		if (is_valid_slot(slot))
		{
			active[slot].deactivate();
			active_count--;
			active[slot] = null;
			sets[Mathf.Max(set, 0)][slot] = -1;
			on_slot_changed.dispatch(slot);
		}
	}

	/// <summary>
	/// Lists owned, valid, non-weapon abilities; weapons are handled only through slot 0.
	/// </summary>
	public List<Ability> get_managable()
	{
		managable.Clear();
		for (var i = 0; i < table.Length; i++)
		{
			if(table[i] != null && table[i].is_valid && !table[i].model.is_weapon)
				managable.Add(table[i]);
		}
		return managable;
	}

	/// <summary>
	/// slot must lie within 0..max_slots-1, the length of active.
	/// </summary>
	public bool is_valid_slot(int slot) => active[slot] != null && active[slot].model!=null;

	private bool compare_slot(int slot, int ability_index) => is_valid_slot(slot) && active[slot].model.tid == ability_index;
	
#endregion	

#region IResetable implementation
	/// <summary>
	/// Only usable slots are deactivated, and the abilities stay in active so activate_all can
	/// restore them at the same indices.
	/// </summary>
	public void deactivate_all()
	{
		for(int i = 0; i < current_count; i++)
		{
			if (is_valid_slot(i))
				active[i].deactivate();
		}
	}

	public void activate_all()
	{
		for (int i = 0; i < current_count; i++)
		{
			if(is_valid_slot(i))
				active[i].activate(i);
		}
	}
	
	/// <summary>
	/// After the base load, active and the counters are rebuilt from each ability's is_active flag
	/// and stored slot. If no set was ever chosen, the current bar is copied into set 0 and that
	/// set is selected.
	/// </summary>
	public override void restore()
	{
		base.restore();
		active_count = 0;
		ability_cost_multiplier = 0;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
			{
				if (table[i].is_active)
				{
					active[table[i].slot] = table[i];
					active_count++;
				}

				if (table[i].model.is_special_cost())
					ability_cost_multiplier++;
			}
		}

		if (set < 0)
		{
			for (int i = 0; i < sets[0].count; i++)
			{
				if (active[i] != null)
				{
					sets[0][i] = active[i].model.tid;
				}
			}

			set = 0;
		}
	}
	
	public override void soft_reset()
	{
		hard_reset();
	}

	/// <summary>
	/// Deactivates and drops every slotted ability, fills every set with -1, and empties the owned
	/// table. The set index itself keeps its value.
	/// </summary>
	public override void hard_reset()
	{
		map.Clear();
		current_count = min_slots;
		active_count = 0;
		ability_cost_multiplier = 0;
		for (int i = 0; i < active.Length; i++)
		{
			if (active[i] != null)
			{
				active[i].deactivate();
				active[i] = null;
			}
		}
		
		for(int i = 0; i < sets.Length; i++)
		{
			for (int j = 0; j < sets[i].count; j++)
			{
				sets[i][j] = -1;
			}
		}
		
		managable.Clear();
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = null;
		}
	}
#endregion
	
	[Serializable]
	private class Sets
	{
		[SerializeField] private int[] s;

		public Sets(int length)
		{
			s = new int[length];
		}

		public int this[int index]
		{
			get => s[index];
			set => s[index] = value;
		}

		public int count => s.Length;
	}
}
