/*
 * Tracks active buffs by tid. Each new buff is enabled, then damage is recalculated through
 * GM.data and on_activated or on_disabled fires so listeners follow. Activating a buff that is
 * already held prolongs it instead of adding a second copy. After load, restore keeps only buffs
 * whose model allows restore_on_load and that have not finished.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BuffData: ItemDataSave<Buff>
{
	public readonly EventDispatcher<Buff> on_activated = new EventDispatcher<Buff>();
	public readonly EventDispatcher<Buff> on_disabled = new EventDispatcher<Buff>();

	protected override void create_tables()
	{
		table = new Buff[GM.models.buffs.count];
		map = new Dictionary<int, Buff>();
	}

	public void activate_buff(BuffModel model)
	{
		if (has(model.tid))
			get_item(model.tid).prolong();
		else
		{	
			var item = new Buff(model);
			add(item);
			item.enable();
			GM.data.recalculate_damage();
			on_activated.dispatch(item);
		}
	}

	/// <summary>
	/// Unlike remove(Buff), this overload disables the buff before dropping it.
	/// </summary>
	public void remove(BuffModel item)
	{
		if (has(item.tid))
		{
			var buff = table[item.tid];
			buff.disable();
			base.remove(buff);
			GM.data.recalculate_damage();
			on_disabled.dispatch(buff);
		}
	}

	public override void remove(Buff buff)
	{
		if (has(buff.model.tid))
		{
			base.remove(buff);
			GM.data.recalculate_damage();
			on_disabled.dispatch(buff);
		}
	}

	/// <summary>
	/// Entries that do not qualify go through the base remove(int), which clears only valid entries
	/// and fires no on_disabled event.
	/// </summary>
	public override void restore()
	{
		base.restore();
		for (int i = 0; i < table.Length; i++)
		{
			if(table[i] != null && table[i].model != null && table[i].model.restore_on_load && !table[i].is_finished)
				table[i].enable();
			else
				remove(i);
		}
	}

	public void disable_all()
	{
		for(int i=0; i<table.Length; i++)
		{
			if (table[i] != null)
				table[i].disable();
		}
	}

	public override void soft_reset()
	{
		hard_reset();
	}

	/// <summary>
	/// Each buff is disabled before it is dropped, so its effect does not outlive the table entry.
	/// </summary>
	public override void hard_reset()
	{
		map.Clear();
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
			{
				table[i].disable();
				table[i] = null;
			}
		}
	}
}
