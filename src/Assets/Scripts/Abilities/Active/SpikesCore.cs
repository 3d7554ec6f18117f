/*
 * Places a spike trap at the aim point, at a fixed y and with x clamped to a range inside the
 * enemy field. reassemble writes damage, count and hit cooldown into static fields on Spikes,
 * which every spike shares. activate computes the x range that use clamps to. Each use removes the
 * previous spikes first, so only one set exists at a time; the golden perk adds a second spike one
 * step beside the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpikesCore : AbilityCore {
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");
    protected readonly StringNumber count_tip = new StringNumber();

    [SerializeField] Spikes prefab;
    [SerializeField] double default_damage;
    [SerializeField] float default_as;
    [SerializeField] int default_monster_count;
    [SerializeField] double damage_mod;
    [SerializeField] float as_mod;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] as_perks;
    [SerializeField] SkillModel[] monster_count_perks;
    [SerializeField] SkillModel golden_perk;

    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] double damage;

    /// <summary>
    /// Fixed y for spikes, plus the spacing and slot count that bound their x range.
    /// </summary>
    const float height = -0.653f;
    const float step_size = 0.8f;
    const float max_steps = 13;

    [System.NonSerialized] List<Spikes> spikes = new List<Spikes>();
    float min_x;
    float max_x;

    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
        // Spike damage perks add damage_mod to the base rather than multiplying it.
        Spikes.damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) Spikes.damage += damage_mod;
        }
        Spikes.count = default_monster_count;
        for (int i = 0; i < monster_count_perks.Length; i++) {
            // Each count perk lowers Spikes.count by one.
            if (GM.data.skills.has(monster_count_perks[i].tid)) Spikes.count--;
        }
        float att_speed = default_as;
        for (int i = 0; i < as_perks.Length; i++) {
            if (GM.data.skills.has(as_perks[i].tid)) att_speed += as_mod;
        }
        // The hit cooldown is the inverse of attack speed: 1.25 gives 0.8 seconds.
        Spikes.hit_cd = 1f / att_speed;
        has_ult = GM.data.skills.has(golden_perk.tid);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(Spikes.damage);
        count_tip.set_value(Spikes.count);
    }

    public override void deactivate() {
        base.deactivate();
        prefab.clear_pool();
        spikes.Clear();
    }

    public override void activate() {
        base.activate();
        min_x = GM.scene.enemy_field.min.x;
        float scene_max = GM.scene.enemy_field.max.x;
        // max_x becomes the last of up to 13 slots, step_size apart from min_x, that lies strictly
        // below the field's max: min_x -4 and max 3 give 2.4. If no slot fits, max_x keeps its
        // previous value.
        for (int i = 0; i < max_steps; i++) {
            float test = min_x + step_size * i;
            if (test < scene_max) max_x = test;
        }
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            place_spikes();
            return true;
        }
        return false;
    }

    void place_spikes() {
        for (int i = 0; i < spikes.Count; i++) {
            spikes[i].remove();
        }
        spikes.Clear();
        Vector3 coord = GM.scene.aim;
        // The x is only clamped, not snapped to the slot grid, and the height is forced to the
        // fixed y.
        coord.x = Mathf.Clamp(coord.x, min_x, max_x);
        coord.y = height;
        spikes.Add(prefab.show(coord));
        if (has_ult) add_extra_spikes();
    }

    void add_extra_spikes() {
        Vector3 location = spikes[0].transform.position;
        // Prefer one step left; if that leaves the field, go one step right instead.
        float x = location.x - step_size;
        if (x < GM.scene.enemy_field.min.x) x = location.x + step_size;
        location.x = x;
        spikes.Add(prefab.show(location));
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
