/*
 * Holds scene-wide combat tuning (layer masks, speed tables, materials, UI colors, perk and buff
 * models, inventory bonus values) and exposes the first instance to wake as a static singleton.
 * The mastery helpers read the serialized masteries table and clamp any index past its end to the
 * last entry. Each level is priced by geometric growth from the base cost. mastery_max_count
 * inverts that range-sum formula against the current gold to find how many levels are affordable.
 */
using UnityEngine;
using System;

public class GameParams : MonoBehaviour {
    public LayerMask enemy_mask;
    public LayerMask ui_mask;
    [SerializeField] MasteryStats[] masteries;

    public float[] wave_speed = new float[]{1f, 2f, 3.5f};
    public float[] monster_speed = new float[]{1f, 1.5f, 2.5f};

    public Material sprite_material;
    public Material greyscale;
    public Color ability_color;
    public Color skill_color;
    public Color achievment_color;
    public Color item_color;
    public Color mastery_color;
    public Color gold_color;
    public Color tip_color;

    public float header_size = 4;
    public float tip_help_size = 2;

    public ConsumablePerk beginner_kit;
    public SkillModel easy_autoaim;
    public SkillModel easy_autocoin;
    public SkillModel soft_reset_perk;

    public SkillModel inventory_damage_perk;
    public double inventory_damage_value = 1.1;

    public SkillModel inventory_gold_perk;
    public double inventory_gold_value = 1.1;

    public BuffModel inventory_debuff;

    public string[] inap_items;

    public static GameParams instance {
        get; private set;
    }

    void Awake () {
        // Only the first instance to wake becomes the singleton; later copies stay alive but are
        // not reachable through instance.
        if (instance == null) {
            instance = this;
        }
    }

    void OnValidate () {
    }

    /// <summary>
    /// Price of a single level is base cost times multiplier^level, e.g. cost 10, multiplier 1.5,
    /// level 2 gives 10 * 2.25 = 22.5.
    /// </summary>
    public double mastery_cost(int index, int level, double cost_multiplyer) {
        index = fix_mastery_index(index);
        return masteries[index].cost * Math.Pow(cost_multiplyer, level);
    }

    public double mastery_cost(double base_cost, int level, double cost_multiplyer) {
        return base_cost * Math.Pow(cost_multiplyer, level);
    }

    /// <summary>
    /// Total price of levels a through b-1 as a geometric series: cost * (m^b - m^a) / (m - 1).
    /// With cost 10, m = 2, a = 1, b = 3 it gives 10 * (8 - 2) / 1 = 60, which is 20 + 40; a
    /// multiplier of exactly 1 gives 0/0.
    /// </summary>
    public double mastery_cost(int index, int a, int b, double cost_multiplyer) {
        index = fix_mastery_index(index);
        return masteries[index].cost * (Math.Pow(cost_multiplyer, b) - Math.Pow(cost_multiplyer, a)) / (cost_multiplyer - 1);
    }

    /// <summary>
    /// Solves gold &gt;= cost * m^owned * (m^n - 1) / (m - 1) for n and floors it: gold 70, cost
    /// 10, m = 2, owned 1 gives log2(70 / 20 + 1) = log2(4.5) ≈ 2.17, so 2 levels (20 + 40 = 60).
    /// </summary>
    public int mastery_max_count(int index, int owned, double cost_multipltier) {
        index = fix_mastery_index(index);
        var gold = GM.data.gold.get_value();

        return (int)Math.Floor(Math.Log(((gold * (cost_multipltier - 1) / 
            (masteries [index].cost * Math.Pow (cost_multipltier, owned))) + 1), cost_multipltier));
    }

    public double mastery_damage(int index, int level = 1) {
        index = fix_mastery_index(index);
        return masteries[index].damage * level;
    }

    /// <summary>
    /// Indices past the end map to the last mastery; negative indices are passed through unchanged.
    /// </summary>
    int fix_mastery_index(int index) {
        return Math.Min(index, masteries.Length - 1);
    }

    [System.Serializable]
    public struct MasteryStats {
        public double damage;
        public double cost;
        public double ef;

        /// <summary>
        /// Efficiency is damage per unit of cost; a zero cost gives 0 instead of dividing by zero.
        /// </summary>
        public void calc_ef() {
            ef = cost == 0 ? 0 : damage / cost;
        }
    }
}
