/*
 * Keeps owned masteries by tid, plus a second array of the same items placed by each item's own
 * get_index, which get_by_index and level_up_mastery use. calculate_damage combines each mastery's
 * damage with per-tid level modifiers into one multiplier and publishes the total level to
 * GM.data.mastery_level. has_free_slot reports whether fewer than max_mastery_count are held.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MasterySave: ItemDataSave<Potential>
{
	public readonly EventDispatcher<int> on_level_up = new EventDispatcher<int>();
	
	public const int max_mastery_count = 24;

	public double mastery_damage_sum { get; private set; }
	public bool has_free_slot => count < max_mastery_count;
	
	/// <summary>
	/// Not serialized; restore rebuilds it from table.
	/// </summary>
	private Potential[] indexed;
	/// <summary>
	/// One additive modifier per tid, scaled by that mastery's level in calculate_damage. It is not
	/// saved, and hard_reset resets it.
	/// </summary>
	private MutableDouble[] level_damage_mod;

	protected override void create_tables()
	{
		table = new Potential[GM.models.masteries.count];
		map = new Dictionary<int, Potential>();
		indexed = new Potential[table.Length];
		level_damage_mod = new MutableDouble[table.Length];
		for (int i = 0; i < level_damage_mod.Length; i++)
		{
			level_damage_mod[i] = new MutableDouble(0);
		} 
	}

	public override void add(Potential item)
	{
		// Indexed before base.add so that a duplicate, which base.add rejects, does not overwrite
		// indexed either.
		if (!has(item.item_model().tid))
			indexed[item.get_index()] = item;
		base.add(item);
	}

	/// <summary>
	/// valid_index checks the table length, and indexed has the same length.
	/// </summary>
	public Potential get_by_index(int index) => valid_index(index) ? indexed[index] : null;

	/// <summary>
	/// The index must hold a mastery; an empty position throws.
	/// </summary>
	public void level_up_mastery(int index)
	{
		indexed[index].level_up();
		on_level_up.dispatch(index);
	}

	public void add_mastery_level_modifier(int tid, MutableDouble.Modifier modifier)
	{
		level_damage_mod[tid].add_additive_mod(modifier);
	}
	public override void restore()
	{
		base.restore();
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
			{
				indexed[table[i].get_index()] = table[i];
			}
		}
	}

	/// <summary>
	/// Example: two masteries with damage 0.5 and 0.2, levels 3 and 2, and modifier values 0.1 and
	/// 0. The damage sum is 0.7, so modifier is 1.7. new_modifier is 1 + 0.1 * 3 = 1.3, and the
	/// total level is 5. The result is GM.damage_modifier.modify(1.7) * 1.3.
	/// </summary>
	public double calculate_damage()
	{
		double modifier = 1;
		int level = 0;
		double new_modifier = 1;
		mastery_damage_sum = 0;
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null && table[i].is_valid)
			{	
				mastery_damage_sum += table[i].get_damage();
				level += table[i].get_level();
				new_modifier += level_damage_mod[i].value * table[i].get_level();
			}
		}

		modifier += mastery_damage_sum;
		GM.data.mastery_level.set_value(level);
		return GM.damage_modifier.modify(modifier) * new_modifier;
	}

	public override void soft_reset()
	{
		hard_reset();
	}

	public override void hard_reset()
	{
		map.Clear();
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = null;
		}

		for (int i = 0; i < indexed.Length; i++)
		{
			indexed[i] = null;
		}
		
		for (int i = 0; i < level_damage_mod.Length; i++)
		{
			level_damage_mod[i].reset();
		} 
	}
}
