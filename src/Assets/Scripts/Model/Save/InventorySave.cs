/*
 * Holds the player's inventory in two parts. Consumables are stacked by tid in the base table with
 * counts. Equipment lives in a serialized list and can be placed in four typed slots: weapon, neck
 * and two rings. Count changes fire on_inventory_changed, which refreshes the cached gem and totem
 * counts through recalculate_data. Equipping or unequipping also recalculates damage through
 * GM.data. Slot contents are not saved, so restore re-equips each item from its own slot index and
 * reactivates consumable passives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InventorySave: ItemDataSave<Consumable>
{
	/// <summary>
	/// Pairs a fixed slot type with the equipment in it; a null item means the slot is empty.
	/// </summary>
	private class Slot
	{
		public EquipmentModel.SlotType slotType;
		public Equipment item;
		public Slot(EquipmentModel.SlotType slotType)
		{
			this.slotType = slotType;
			item = null;
		}
	}
	
	public const int weapon_slot = 0;
	
	/// <summary>
	/// Not serialized; create_tables rebuilds this array empty.
	/// </summary>
	private Slot[] slots;
	[SerializeField] private List<Equipment> items = new List<Equipment>();
	
	public readonly EventDispatcher<IInventoryItem> on_new_item = new EventDispatcher<IInventoryItem>();
	public readonly EventDispatcher on_inventory_changed = new EventDispatcher();
	public readonly EventDispatcher<int> on_slot_changed = new EventDispatcher<int>();

	/// <summary>
	/// The price given to every kept equipment item at soft reset.
	/// </summary>
	private const double cost_on_reset = 5;
	/// <summary>
	/// More than 50 items makes is_debuff_count true, and 60 makes is_full true. add(Equipment)
	/// does not check is_full itself.
	/// </summary>
	private const int debuff_treshold = 50;
	public const int max_equipment_count = 60;

	/// <summary>
	/// Looked up by name in create_tables; the cached counts below are read through these models.
	/// </summary>
	[NonSerialized] public ConsumableModel ruby;
	[NonSerialized] public ConsumableModel raw_ruby;
	[NonSerialized] public ConsumableModel emerald;
	[NonSerialized] public ConsumableModel sapphire;
	[NonSerialized] public ConsumableModel topaz;
	[NonSerialized] public ConsumableModel trophy;
	[NonSerialized] public ConsumableModel ruby_skull;

	public int equipment_count => items.Count;
	public bool is_debuff_count => items.Count > debuff_treshold;
	public bool is_full => items.Count >= max_equipment_count;
	/// <summary>
	/// Adds the number of distinct consumable entries in map to the number of equipment pieces, not
	/// stack sizes.
	/// </summary>
	public int item_count => count + items.Count;
	public int rubies_cuont { get; private set; }
	public int emerald_count { get; private set; }
	public int sapphire_count { get; private set; }
	public int topaz_count { get; private set; }
	public int raw_ruby_count { get; private set; }
	public bool has_trophy { get; private set; }
	public bool has_ruby_skull { get; private set; }

	protected override void create_tables()
	{
		table = new Consumable[GM.models.consumables.count];
		map = new Dictionary<int, Consumable>();

		slots = new Slot[]
		{
			new Slot(EquipmentModel.SlotType.weapon),
			new Slot(EquipmentModel.SlotType.neck),
			new Slot(EquipmentModel.SlotType.ring),
			new Slot(EquipmentModel.SlotType.ring),
		};
		on_inventory_changed.add(recalculate_data);
		
		ruby = GM.models.get_model("ruby") as ConsumableModel;
		raw_ruby = GM.models.get_model("ruby_raw") as ConsumableModel;
		emerald = GM.models.get_model("emerald") as ConsumableModel;
		sapphire = GM.models.get_model("sapphire") as ConsumableModel;
		topaz = GM.models.get_model("topaz") as ConsumableModel;
		trophy = GM.models.get_model("trophy_totem") as ConsumableModel;
		ruby_skull = GM.models.get_model("skull_ruby") as ConsumableModel;
	}

	/// <summary>
	/// Refreshes the cached counts from the table. A missing or invalid entry reads as 0.
	/// </summary>
	void recalculate_data()
	{
		rubies_cuont = get_item_count(ruby);
		emerald_count = get_item_count(emerald);
		sapphire_count = get_item_count(sapphire);
		topaz_count = get_item_count(topaz);
		raw_ruby_count = get_item_count(raw_ruby);
		has_trophy = get_item_count(trophy) > 0;
		has_ruby_skull = get_item_count(ruby_skull) > 0;
	}
	
	public void add(Equipment item)
	{
		items.Add(item);
		on_inventory_changed.dispatch();
		on_new_item.dispatch(item);
	}

	/// <summary>
	/// Counts below 1 are ignored. A missing entry is created through the base add, which fires
	/// on_item_added, then given the count, has its passive activated and fires on_new_item. An
	/// existing stack just grows.
	/// </summary>
	public void add(ConsumableModel model, int count = 1)
	{
		if (count < 1)
			return;

		if (table[model.tid] == null || table[model.tid].model == null)
		{
			Consumable consumable = new Consumable(model);
			add(consumable);
			table[model.tid].count += count;
			consumable.model.activate_passive();
			on_new_item.dispatch(consumable);
		}
		else
		{
			table[model.tid].count += count;
		}

		on_inventory_changed.dispatch();
	}

	public int get_item_count(ConsumableModel model)
	{
		var consumable = table[model.tid];
		return consumable == null || !consumable.is_valid ? 0 : consumable.count;
	}
#region Equipment
	public Equipment get_equipment(int index)
	{
		return index < items.Count && index >= 0 ? items[index] : null;
	}
	public Equipment get_slot_item(int slot_index) => slots[slot_index].item;
	/// <summary>
	/// Uses the first empty slot of the item's type. When there is none, nothing is equipped and
	/// nothing is replaced.
	/// </summary>
	public void try_equip(Equipment item)
	{
		int free_slot = get_free_slot(item.model.get_slot());
		if (free_slot >= 0)
			insert_slot(free_slot, item);
	}

	public int get_free_slot(EquipmentModel.SlotType slotType)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].slotType == slotType && slots[i].item == null)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Does nothing if the slot type does not match. Otherwise the target slot is emptied, and the
	/// item is removed from any other slot it already occupies, so a ring moved from slot 2 to slot
	/// 3 is never in both. Then the item is equipped and activated with the slot index.
	/// </summary>
	public void insert_slot(int slot_index, Equipment item)
	{
		Slot slot = slots[slot_index];
		if (slot.slotType == item.model.get_slot())
		{
			clear_slot(slot_index);
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].item == item)
					clear_slot(i);
			}

			slot.item = item;
			item.activate(slot_index);
			on_slot_changed.dispatch(slot_index);
			GM.data.recalculate_damage();
		}
	}
	public void clear_slot(int slot_index)
	{
		Slot slot = slots[slot_index];
		if (slot.item != null)
		{
			slot.item.deactivate(false);
			slot.item = null;
			on_slot_changed.dispatch(slot_index);
			GM.data.recalculate_damage();
		}
	}
#endregion
	
#region IResetable implementation
	/// <summary>
	/// Each equipment item keeps its own slot index, and an index of 0 or more means it was
	/// equipped. Passives are reactivated only for stacks with a positive count.
	/// </summary>
	public override void restore()
	{
		base.restore();
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].slot >= 0)
				insert_slot(items[i].slot, items[i]);
		}

		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null && table[i].model != null && table[i].count > 0)
				table[i].model.activate_passive();
		}

		recalculate_data();
	}

	/// <summary>
	/// Unequips directly, without on_slot_changed events or damage recalculation, and passes true
	/// to deactivate where clear_slot passes false.
	/// </summary>
	public void deactivate_slots()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].item != null)
			{
				slots[i].item.deactivate(true);
				slots[i].item = null;
			}
		}
	}
	
	/// <summary>
	/// The item's cost is credited before removal, and GoldSave.change_value counts it as collected
	/// gold.
	/// </summary>
	public void sell_equipment(Equipment item)
	{
		GM.data.gold.change_value(item.get_cost());
		remove_equipment(item);
	}

	/// <summary>
	/// Unequips first so the slot never holds a destroyed item.
	/// </summary>
	public void remove_equipment(Equipment item)
	{
		if(item.slot >= 0)
			clear_slot(item.slot);
		items.Remove(item);
		item.destroy();
		on_inventory_changed.dispatch();
	}

	public void consume_item(Consumable item)
	{
		if (item.count > 0 && item.model.can_use())
		{
			item.consume();
			on_inventory_changed.dispatch();
		}
	}

	/// <summary>
	/// Spends all or nothing: a stack smaller than count is left untouched. Only recalculate_data
	/// runs, so on_inventory_changed listeners are not notified.
	/// </summary>
	public void spend_emeralds(int count)
	{
		var emerald = table[this.emerald.tid];
		
		if (emerald != null && emerald.is_valid && emerald.count >= count)
		{
			emerald.count -= count;
			recalculate_data();
		}
	}
	
	public void spend_rubies(int count)
	{
		var ruby = table[this.ruby.tid];
		
		if (ruby != null && ruby.is_valid && ruby.count >= count)
		{
			ruby.count -= count;
			recalculate_data();
		}
	}

	/// <summary>
	/// Moves the whole raw stack into rubies and leaves the raw entry at 0. A raw count of 0 adds
	/// nothing, because add ignores counts below 1.
	/// </summary>
	public void convert_rubies()
	{
		Consumable raw = table[raw_ruby.tid];
		if (raw != null && raw.is_valid)
		{
			int count = raw.count;
			raw.count = 0;
			add(ruby, count);
		}
	}
	/// <summary>
	/// Order: raw rubies become rubies, sapphire and topaz are dropped, everything is unequipped,
	/// and each kept piece is repriced to cost_on_reset. Passives are switched off, and the ruby
	/// count is kept.
	/// </summary>
	public override void soft_reset()
	{
		convert_rubies();
		remove(sapphire.tid);
		remove(topaz.tid);
		deactivate_slots();
		for (int i = 0; i < items.Count; i++)
		{
			items[i].set_cost(cost_on_reset);
		}

		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null && table[i].model != null)
				table[i].model.deactivate_passive();
		}
		
		recalculate_data();
	}
#endregion

	/// <summary>
	/// Swaps the two items' positions in the list; both must already be in items.
	/// </summary>
	public void swap(Equipment item_1, Equipment item_2)
	{
		if (item_1 != null && item_2 != null)
		{
			int index_1 = items.IndexOf(item_1);
			int index_2 = items.IndexOf(item_2);
			items[index_1] = item_2;
			items[index_2] = item_1;
		}
	}

	/// <summary>
	/// Unequips everything, deactivates every passive, and empties both the equipment list and the
	/// consumable table.
	/// </summary>
	public override void hard_reset()
	{
		deactivate_slots();
		items.Clear();
		map.Clear();
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null && table[i].model != null)
				table[i].model.deactivate_passive();
			table[i] = null;
		}
		
		recalculate_data();
	}
}
