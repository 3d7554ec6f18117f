/*
 * Shared number formatting and game formulas. write_number shortens a value to three significant
 * digits plus a suffix, one per power of 1000. The other convert_ helpers wrap it or format a
 * duration in seconds as clock or unit text. monster_hp, coin_value and gem_count compute
 * per-level values; the last two read saved game data and global modifiers from GM.
 */
using System;
using UnityEngine;

public static class Numbers
{
    const string date_template = "{0}_{1} {2}:{3}:{4}";

    const string time_hours = "{0:00}:{1:00}:{2:00}";
    const string time_minutes = "{0:00}:{1:00}";
    const string time_seconds = "{0:00}";

    const string time_hours_units = "{0:F0}h {1:00}m {2:00}s";
    const string time_minutes_units = "{0:F0}m {1:00}s";
    const string time_seconds_units = "{0:F0}s";

    const string percent_template = "{0}%";
    const string multiplier_template = "X{0}";
    const string alot = "much";
    const string damage = "-{0}";
    const string coins = "+{0}";

    const string double_format = "{0}{1}";
    const string G3 = "G3";
    const string F0 = "F0";

    const string K = "K";
    const string M = "M";
    const string B = "B";
    const string T = "T";
    const string q = "q";
    const string Q = "Q";
    const string s = "s";
    const string S = "S";
    const string O = "O";
    const string N = "N";
    const string d = "d";
    const string U = "U";
    const string D = "D";

    public const double cost_multiplyer = 1.15;

    public static string write_number(double number)
    {
        // Below 1000 the value is printed with three significant digits, so 999 gives "999" and
        // 12.345 gives "12.3".
        if (number < 1000)
        {
            return number.ToString(G3);
        }

        // Each band divides by its power of 1000: 1234 gives 1.234, printed "1.23K", and 2.5e6
        // gives "2.5M".
        if (number < 1e6)
        {
            return format_double(number / 1000, G3, K);
        }

        if (number < 1e9)
        {
            return format_double(number / 1e6, G3, M);
        }

        if (number < 1e12)
        {
            return format_double(number / 1e9, G3, B);
        }

        if (number < 1e15)
        {
            return format_double(number / 1e12, G3, T);
        }

        if (number < 1e18)
        {
            return format_double(number / 1e15, G3, q);
        }

        if (number < 1e21)
        {
            return format_double(number / 1e18, G3, Q);
        }

        if (number < 1e24)
        {
            return format_double(number / 1e21, G3, s);
        }

        if (number < 1e27)
        {
            return format_double(number / 1e24, G3, S);
        }

        if (number < 1e30)
        {
            return format_double(number / 1e27, G3, O);
        }

        if (number < 1e33)
        {
            return format_double(number / 1e30, G3, N);
        }

        if (number < 1e36)
        {
            return format_double(number / 1e33, G3, d);
        }

        if (number < 1e39)
        {
            return format_double(number / 1e36, G3, U);
        }

        if (number < 1e42)
        {
            return format_double(number / 1e39, G3, D);
        }

        // Values from 1e42 upward use the custom exponent format instead of a suffix.
        return number.ToString("00.0 e-0");
    }

    public static string write_date(DateTime date)
    {
        // The parts are not zero-padded, so a minute of 5 prints as 5, not 05.
        return string.Format(date_template, date.Month, date.Day, date.Hour, date.Minute, date.Second);
    }

    public static string convert_cost(double value)
    {
        return write_number(value);
    }

    public static string convert_damage_done(double d)
    {
        return string.Format(damage, write_number(d));
    }

    public static string convert_time(double time)
    {
        var elapsed_time = TimeSpan.FromSeconds(time);

        if (elapsed_time.TotalHours >= 1)
        {
            // Hours use the floored total, so spans over a day keep counting: 3725 s gives
            // "01:02:05" and 90000 s gives "25:00:00".
            return string.Format(time_hours, Math.Floor(elapsed_time.TotalHours), elapsed_time.Minutes, elapsed_time.Seconds);
        }

        if (elapsed_time.TotalMinutes >= 1)
        {
            // 65 s gives "01:05"; below one minute only seconds are shown, so 9 s gives "09".
            return string.Format(time_minutes, elapsed_time.Minutes, elapsed_time.Seconds);
        }

        return string.Format(time_seconds, elapsed_time.Seconds);
    }

    public static string convert_time_units(double time)
    {
        var elapsed_time = TimeSpan.FromSeconds(time);

        if (elapsed_time.TotalHours >= 1)
        {
            // The same bands with unit letters: 3725 s gives "1h 02m 05s" and 65 s gives "1m 05s".
            return string.Format(time_hours_units, Math.Floor(elapsed_time.TotalHours), elapsed_time.Minutes, elapsed_time.Seconds);
        }

        if (elapsed_time.TotalMinutes >= 1)
        {
            return string.Format(time_minutes_units, elapsed_time.Minutes, elapsed_time.Seconds);
        }

        return string.Format(time_seconds_units, elapsed_time.Seconds);
    }

    public static string convert_coins(double n)
    {
        return string.Format(coins, write_number(n));
    }

    static string format_double(double d, string form, string end)
    {
        return string.Format(double_format, d.ToString(form), end);
    }

    public static double monster_hp(double level)
    {
        // Level 1 gives 3, and level 3 gives 3 × 2.25 + 2 = 8.75.
        return 3 * Math.Pow(1.5, level - 1) + level - 1;
    }

    public static double coin_value()
    {
        return coin_value(GM.data.level.get_value());
    }

    public static double coin_value(double level)
    {
        // Base gold grows 1.45 times per level and is raised to at least 1, so level 1 gives 0.8,
        // lifted to 1.
        double val = Math.Pow(1.45, level - 1) * 0.8f;

        if (val < 1)
        {
            val = 1;
        }

        // Without game data the difficulty factor is 1; otherwise it rises linearly with the
        // configured difficulty.
        var difficulty_gold = GM.data == null ? 1 : 1 + GM.difficulty_gold_mod.value * GM.data.config.get_difficulty();
        // The perk bonus needs the perk skill and at most 40 equipment items, and it also scales
        // with the topaz count.
        if (GM.data != null && GM.parameters != null && GM.data.skills.has(GM.parameters.inventory_gold_perk.tid) && GM.data.inventory.equipment_count <= 40)
        {
            difficulty_gold *= GM.parameters.inventory_gold_value;
            difficulty_gold *= 1 + GM.gold_per_topaz.value * GM.data.inventory.topaz_count;
        }

        // The level is added after the multipliers, and the global gold modifier is then applied
        // to the sum.
        return GM.gold_value.modify(val * difficulty_gold + level);
    }

    public static double gem_count(double level)
    {
        // Zero at level 45 and up by 0.1 per level, times a random factor from 1.2 to 5, so level
        // 55 gives between 1.2 and 5 before rounding.
        double val = (level - 45) / 10 * UnityEngine.Random.Range(1.2f, 5.0f);
        if (GM.data.inventory.has_ruby_skull)
        {
            val *= 1.2f;
        }
        // Math.Round sends halves to the even neighbour, so 2.5 becomes 2.
        val = Math.Round(val);

        // From level 50 upward at least one gem is returned even if rounding gave 0; results below
        // zero become 0.
        if (level >= 50 && val < 1)
        {
            val = 1;            
        }

        return val > 0 ? val : 0;
    }
}
