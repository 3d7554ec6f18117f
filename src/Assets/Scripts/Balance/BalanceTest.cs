/*
 * Editor-side balance calculator: OnValidate recomputes the read-only display fields from the
 * input fields next to them. It formats monster hit points and gold through Numbers and derives
 * ability and mastery prices from exponential formulas. It also rolls a random ruby count, maps a
 * level above 100 onto a seeded level from 10 to 99, and sums pet experience. draw_hp plots
 * monster hit points as a gizmo polyline scaled to the largest value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class BalanceTest : MonoBehaviour
{
    public bool toggle;

    [Header("Masteries")]
    public MasteryData[] data;
    [Space]
    public float ability_base_cost;
    public float ability_power_base;
    public int ability_count;
    public float ability_cost;
    [Space]
    public int mastery_index;
    public int mastery_level;
    public double mastery_price;
    public double mastery_damage;

    [Space]
    [Header("mosnters")]
    public int level;
    public int monster_count;
    public string monster_hp;
    public string monster_gold;
    public string coin_value;

    [Space]
    public double m_level;
    public double m_base_cost;
    public double m_price;

    public int ruby_count;
    public double ruby_level;

    [Header("pet")]
    public int pet_level;
    public double pet_xp;
    public double pet_xp_sum;
    public float pet_xp_ratio;

    [Space]
    public int seed;
    public int actual_level;
    public int level_to_pull;
    public int del;
    public int offset;
    public float uniform;

    public Vector2Int cost_graph_level_range = new Vector2Int(1, 350);
    public double cost_scale = 1000;
    public float step = 0.5f;
    public float vertical_size = 5;
    List<double> gizmo_points = new List<double>();
    [Header("Gizmos")]
    public int max_level;
    public bool show_hp;

    private void OnValidate() {
        monster_hp = Numbers.write_number(Numbers.monster_hp(level));
        coin_value = Numbers.write_number(Numbers.coin_value(level));
        monster_gold = Numbers.write_number(monster_count * Numbers.coin_value(level));
        recalculate_ability_data();
        // Each mastery level multiplies the price by 1.15, so base 100 at m_level 10 gives about
        // 100 × 4.05 = 404.6.
        m_price = m_base_cost * Math.Pow(1.15, m_level);
        // Ruby levels below 45 give a negative count. At ruby_level 65 the factor (65 − 45) / 10 =
        // 2, times a random 1.2 to 5, rounds to between 2 and 10, so the value changes on every
        // validation.
        ruby_count = (int)Math.Round((ruby_level - 45) / 10 * UnityEngine.Random.Range(1.2f, 5f));

        select_level();

        // The loop adds 4i for i = 1..n, which is 2n(n + 1), and subtracting 2n leaves 2n², so
        // pet_level 3 gives 24 − 6 = 18 for both fields.
        pet_xp = 2 * pet_level * pet_level;
        pet_xp_sum = 0;
        for (int i = 1; i <= pet_level; i++) {
            pet_xp_sum += i * 4;
        }
        pet_xp_sum -= pet_level * 2;
    }
    void select_level() {
        if (actual_level > 100) {
            // Levels are grouped in tens. 137 gives del 13, the seeded value is shifted and
            // halved, and Lerp clamps it to a tens digit from 1 to 9. The units digit is kept, so
            // offset 4 pulls level 47.
            del = (actual_level - 1) / 10;
            uniform = (Matan.uniform_value(del, seed) + 1) / 2;
            offset = Mathf.RoundToInt(Mathf.Lerp(1, 9, uniform));
            level_to_pull = offset * 10 + (actual_level) % 10;
        }
        else {
            level_to_pull = actual_level;
        }
    }

    void recalculate_ability_data() {
        // Cost grows geometrically: base cost 10, power base 2 and count 3 give 80.
        ability_cost = Mathf.Pow(ability_power_base, ability_count) * ability_base_cost;
    }

    /// <summary>
    /// Samples levels 1 to max_level − 1, spaced step apart on x, with the tallest value reaching
    /// vertical_size. Each pass draws a sphere at the previous sample and a line to the current
    /// one, so the last sample gets no sphere.
    /// </summary>
    void draw_hp() {
        var pos = transform.position;
        gizmo_points.Clear();
        var max_hp = Double.MinValue;
        for (int i = 1; i < max_level; i++) {
            var hp = Numbers.monster_hp(i);
            gizmo_points.Add(hp);
            max_hp = hp > max_hp ? hp : max_hp;
        }
        int ii = 1;
        int prew = 0;
        while (ii < gizmo_points.Count) {
            Vector3 p = new Vector3(step * prew, (float)(gizmo_points[prew] / max_hp) * vertical_size);
            Gizmos.DrawSphere(pos + p, 0.06f);
            Vector3 h = new Vector3(step * ii, (float)(gizmo_points[ii] / max_hp) * vertical_size);
            Gizmos.DrawLine(pos + p, pos + h);
            ii++;
            prew++;
        }
    }

    private void OnDrawGizmos() {
    }
}
