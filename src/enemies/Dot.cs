/*
 * Damage-over-time state for one unit; apply_to deals tick_damage in 0.5 s steps through
 * GM.get_damage.
 */
using UnityEngine;

public struct Dot
{
    public double tick_damage;
    public float last_tick;

    public const float tick_rate = 0.5f;

    public void apply_to(Unit unit, float time)
    {
        if (tick_damage > 0 && last_tick != 0)
        {
            // Missed ticks are caught up. With time 3.2 and last_tick 2.0, ticks land at 2.5 and
            // 3.0, and the loop stops early once the unit is no longer interactable.
            while (time > last_tick + tick_rate && Unit.is_interactable(unit))
            {
                last_tick += tick_rate;
                unit.take_damage(GM.get_damage(tick_damage, 1, 0));
            }
        }
    }
}
