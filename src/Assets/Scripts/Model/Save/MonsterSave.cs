/*
 * Counts kills per monster id in a table sized to the largest identifier in GM.monsters, and
 * creates a MonsterProgress on the first kill of each id. Only the monsters list is serialized.
 * OnBeforeSerialize copies the non-null entries into it, and OnAfterDeserialize rebuilds the table
 * from it. soft_reset keeps all counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MonsterSave: ISerializationCallbackReceiver, IReset
{
	[SerializeField] private List<MonsterProgress> monsters;
	[NonSerialized] private MonsterProgress[] table;

	public MonsterSave()
	{
		monsters = new List<MonsterProgress>();
	}
	
	/// <summary>
	/// Ids may be sparse, so the length is the largest id plus one. Example: ids 3 and 7 give a
	/// length of 8.
	/// </summary>
	private void create_table()
	{
		var max = 0;
		for (int i = 0; i < GM.monsters.count; i++)
		{
			int id = GM.monsters[i].info.identifier;
			if (id > max)
				max = id;
		}

		table = new MonsterProgress[max + 1];
	}

	/// <summary>
	/// id must be within the table built by create_table.
	/// </summary>
	public void register_kill(int id)
	{
		if (table[id] == null)
			table[id] = new MonsterProgress(id);
		
		table[id].kills ++;
	}
	
	public int kill_count(int id) => table[id] != null ? table[id].kills : 0;

	public void OnAfterDeserialize()
	{
		create_table();
		for (var i = 0; i < monsters.Count; i++)
		{
			table[monsters[i].id] = monsters[i];
		}
	}

	public void restore()
	{
	}

	public void OnBeforeSerialize()
	{
		monsters.Clear();
		for (var i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
				monsters.Add(table[i]);
		}
	}

	public void soft_reset()
	{
	}

	/// <summary>
	/// Drops all counts by clearing the list and building an empty table.
	/// </summary>
	public void hard_reset()
	{
		monsters.Clear();
		create_table();
	}
}

[Serializable]
public class MonsterProgress
{

	public int id;
	public int kills;

	public MonsterProgress(int id)
	{
		this.id = id;
		kills = 0;
	}
}
