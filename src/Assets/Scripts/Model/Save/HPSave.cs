/*
 * Holds hit points. current is saved, while max is rebuilt after load, starting at 50 in restore
 * and grown through change_max. Every change goes through set_value, which clamps to 0..max and
 * fires on_change with the normalized fraction only when the value actually moves.
 */
using System;
using UnityEngine;

[Serializable]
public class HPSave: IReset
{
	private const float default_value = 50;
	
	[SerializeField] private float current;
	[NonSerialized] private float max;
	public readonly EventDispatcher<float> on_change = new EventDispatcher<float>();

	public HPSave()
	{
		hard_reset();
	}

	public float normalized => current / max;
	public bool is_full => current == max;

	public float get_value() => current;

	public float get_max() => max;
	/// <summary>
	/// Raising max also heals by the same amount, and lowering it clamps current down. Example: at
	/// 40/50, change_max(10) gives 50/60.
	/// </summary>
	public void change_max(float value)
	{
		max += value;
		if (value > 0)
			set_value(current + value);
		else
			set_value(current);
	}

	private void set_value(float value)
	{
		var clamped = Mathf.Clamp(value, 0, max);
		if (current != clamped)
		{
			current = Mathf.Clamp(value, 0, max);
			on_change.dispatch(normalized);
		}
	}

	public void take_damage(float damage) => set_value(current - damage);
	
	public void heal(float value) => set_value(current + value);
	
	public void heal_normalized(float value) => set_value(current + max * value);

	public void restore()
	{
		max = default_value;
	}
	
	public void soft_reset()
	{
		hard_reset();
	}

	public void hard_reset()
	{
		current = default_value;
		max = default_value;
	}
}
