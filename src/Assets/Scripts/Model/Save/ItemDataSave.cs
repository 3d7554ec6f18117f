/*
 * Base for save containers of items keyed by model tid. A fixed-size table indexed by tid gives
 * direct lookup, and a map of the same entries gives count and enumeration. Subclasses size both
 * in create_tables, which runs in the constructor and again after Unity deserializes. Only the
 * serialized list is stored: OnBeforeSerialize fills it from map, OnAfterDeserialize rebuilds
 * table and map from it, and subclasses finish their own state in restore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemDataSave<T> : IReset, ISerializationCallbackReceiver where T: IItem
{
	public readonly EventDispatcher<T> on_item_added = new EventDispatcher<T>();
	
	[SerializeField] private List<T> serialized;
	[NonSerialized] protected T[] table;
	[NonSerialized] protected Dictionary<int, T> map;

	protected abstract void create_tables();
	public abstract void soft_reset();
	public abstract void hard_reset();

	public ItemDataSave()
	{
		create_tables();
	}

	public int count => map.Count;
	public int table_size => table.Length;
	/// <summary>
	/// index must lie within the table. An entry that is present but not is_valid counts as absent.
	/// </summary>
	public bool has(int index) => table[index] != null && table[index].is_valid;
	public bool has_hash(int hash) => map.ContainsKey(hash);

	/// <summary>
	/// A duplicate tid is logged and the existing entry is kept. on_item_added fires only for new
	/// entries.
	/// </summary>
	public virtual void add(T item)
	{
		if (!has(item.item_model().tid))
		{
			table[item.item_model().tid] = item;
			map.Add(item.item_model().tid, item);
			on_item_added.dispatch(item);
		}
		else
		{
			Debug.LogError(string.Format("item {0} already aquired ", item.item_model().name));
		}
	}
	
	/// <summary>
	/// Clears the entry whether or not it was present.
	/// </summary>
	public virtual void remove(T item)
	{
		table[item.item_model().tid] = default(T);
		map.Remove(item.item_model().tid);
	}

	public virtual void remove(int tid)
	{
		if (has(tid))
		{
			table[tid] = default(T);
			map.Remove(tid);
		}
	}
	
	/// <summary>
	/// Range-checked, unlike has, and may return an entry that is not is_valid.
	/// </summary>
	public virtual T get_item(int tid) => valid_index(tid) ? table[tid]: default(T);
	
	/// <summary>
	/// Fills and returns the caller's list so it can be reused.
	/// </summary>
	public List<T> get_all(List<T> list)
	{
		list.Clear();
		list.AddRange(map.Values);
		return list;
	}

	public bool valid_index(int index) => index >= 0  && index < table.Length;

#region Serialization
	public void OnBeforeSerialize()
	{
		if (serialized != null)
		{
			serialized.Clear();
			serialized.AddRange(map.Values);
		}
		else
			serialized = new List<T>(map.Values);
	}

	/// <summary>
	/// Invalid entries are dropped. The list is then emptied because map now holds the data and
	/// OnBeforeSerialize refills the list on the next save.
	/// </summary>
	public void OnAfterDeserialize()
	{
		create_tables();
		for (int i = 0; i < serialized.Count; i++)
		{
			if (serialized[i].is_valid)
			{
				table[serialized[i].item_model().tid] = serialized[i];
				map.Add(serialized[i].item_model().tid, serialized[i]);
			}
			else
			{
				serialized.RemoveAt(i);
				i--;
			}
		}
		
		serialized.Clear();
	}

	/// <summary>
	/// Empty by default; overrides rebuild their derived state from table.
	/// </summary>
	public virtual void restore()
	{
	}
#endregion
}
