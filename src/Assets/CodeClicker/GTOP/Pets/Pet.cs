/*
 * Saved per-pet record holding an id and a bond level, plus static bonuses that the active pet
 * writes and other systems read. The static helpers compute a level and the progress toward the
 * next level on a geometric XP curve.
 */
using UnityEngine;
using System;

[Serializable]
public class Pet {
	const double mult = 1.05;
    const double base_xp = 2;

    public static double coin_bonus = 1;
	public static double basic_attack_bonus = 1;
    public static double bond_xp = 1;
    public static int max_bond = 3;
    
    [SerializeField] int id;
    [SerializeField] int b;

    /// <summary>
    /// A record whose stored id equals this value counts as locked in PetSave.
    /// </summary>
    public const int locked = -1;
            
    public Pet (int id) {
        this.id = id;
        this.b = 0;
    }

    /// <summary>
    /// Level is the largest n with base_xp * (mult^n - 1) / (mult - 1) &lt;= xp: xp 10 gives
    /// log1.05(10 * 0.05 / 2 + 1) = log1.05(1.25) ≈ 4.57, so level 4.
    /// </summary>
    public static int get_level(double xp) {
        return (int)Math.Floor(Math.Log(xp * (mult - 1)/(base_xp * Math.Pow(mult, 0)) + 1, mult));
    }

    /// <summary>
    /// Fraction of the way between the current and next level thresholds: xp 10 at level 4 has
    /// current ≈ 8.62 and next ≈ 11.05, giving about 0.57.
    /// </summary>
    public static float next_level_ratio(double xp) {
        var lvl = get_level(xp);
        var current = base_xp * (Math.Pow(mult, lvl) - Math.Pow(mult, 0))/(mult - 1);
        var next = base_xp * (Math.Pow(mult, lvl + 1) - Math.Pow(mult, 0))/(mult - 1);
        return (float)((xp - current) / (next - current));
    }

    public int bond {
        get {
            return b;
        }
        set {
            b = value;
        }
    }

    public int get_id() {
        return id;
    }
}
