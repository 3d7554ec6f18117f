/*
 * Stores unlocked achievements and keeps a running glory total, applying each achievement's model
 * effect when it is added or loaded. A duplicate add is ignored. hard_reset disables every effect
 * and zeroes glory, while soft_reset keeps everything.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AchievmentSave: ItemDataSave<Achievment>
{
	public double glory { get; private set; }

	protected override void create_tables()
	{
		table = new Achievment[GM.models.achievments.count];
		map = new Dictionary<int, Achievment>();
	}

	public override void add(Achievment item)
	{
		if(has(item.model.tid))
			return;

		base.add(item);
		item.model.apply();
		glory += item.model.get_glory();
	}

	/// <summary>
	/// glory is an auto-property and is not serialized, so it is summed again here while the
	/// effects are re-applied.
	/// </summary>
	public override void restore()
	{
		base.restore();
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
			{
				table[i].model.apply();
				glory += table[i].model.get_glory();
			}
		}
	}

	public override void soft_reset()
	{
	}

	public override void hard_reset()
	{
		glory = 0;
		map.Clear();
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != null)
			{
				table[i].model.disable();
				table[i] = null;
			}
		}
	}
}
