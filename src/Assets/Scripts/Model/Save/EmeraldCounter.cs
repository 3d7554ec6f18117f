/*
 * Caps a per-day counter: available zeroes count whenever the local day number changes, then
 * reports whether count is still below max_day_count.
 */
using System;
using UnityEngine;

[Serializable]
public class EmeraldCounter
{
	private const int max_day_count = 35;

	[SerializeField] private int day;
	[SerializeField] private int count;

	public bool available()
	{
		int new_day = (DateTime.Today - DateTime.MinValue).Days;

		if (new_day != day)
		{
			day = new_day;
			count = 0;
		}

		return count < max_day_count;
	}

	public void update_count(int value)
	{
		count += value;
	}
}
