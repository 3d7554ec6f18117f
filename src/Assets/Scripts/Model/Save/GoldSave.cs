/*
 * Tracks gold: the current balance, the highest balance reached, the amounts gained this run
 * (collected, offline), and the totals from earlier runs, which soft_reset folds in. Only positive
 * deltas count as collected; spending lowers current alone.
 */
using System;
using UnityEngine;

[Serializable]
public class GoldSave: IReset
{
	[SerializeField] private double current = 0;
	[SerializeField] private double max;
	[SerializeField] private double collected = 0;
	[SerializeField] private double offline = 0;
	[SerializeField] private double offline_total = 0;
	[SerializeField] private double total;
	[SerializeField] private double collected_delta = 0;

	public void change_value(double delta)
	{
		current += delta;
		
		if (delta > 0)
		{
			collected += delta;
			collected_delta += delta;
		}

		if (current > max)
			max = current;
	}
	
	public void change_value_offline(double delta)
	{
		change_value(delta);
		offline += delta;
	}

	public double get_value() => current;

	public double get_collected() => collected;

	/// <summary>
	/// Includes the current run on top of earlier runs.
	/// </summary>
	public double get_total() => total + collected;
	
	public double get_offline() => offline;
	
	public double get_offline_total() => offline_total + offline;
	
	public double get_max() => max;

	public void soft_reset()
	{
		total += collected;
		offline_total += offline;
		offline = 0;
		collected = 0;
		current = 0;
	}

	public void hard_reset()
	{
		offline_total = 0;
		offline = 0;
		collected = 0;
		current = 0;
		total = 0;
		max = 0;
		collected_delta = 0;
	}

	/// <summary>
	/// Returns the gold gained since the last call and zeroes it, compressed to leading digits
	/// times digit count. Example: 4500 gives magnitude 4, then 4500 / 1000 = 4.5, times 4 = 18. A
	/// delta of 0 returns 0.
	/// </summary>
	public double flush_delta()
	{
		double collected = collected_delta;
		collected_delta = 0;
		double magnitude = Math.Floor(Math.Log10(collected) + 1);
		return (collected == 0 ? 0 : Math.Floor((collected / Math.Pow(10, magnitude - 1)) * magnitude));
	}
}
