/*
 * Spends the player's hp to hit several monsters at once. use checks the cooldown and that hp
 * exceeds hp_cost; hit then picks up to count interactable monsters from the spawner's sorted list
 * and damages them all. The hp cost and cooldown are paid only when at least one target was found.
 * Hit records are kept in a stack, so uses after the first reuse earlier records. With the golden
 * perk, non-boss targets at or below ult_hp_ratio of their hp die instantly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TormentCore : AbilityCore {
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    [SerializeField] PoolableParticles torment_effect;
    [SerializeField] double default_damage;
    [SerializeField] int default_count;
    [SerializeField] int count_mod;
    [SerializeField] float default_hp_cost = 5;
    [SerializeField] float damage_mod;
    [SerializeField] float hp_mod;
    [SerializeField] float ult_hp_ratio;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] count_perks;
    [SerializeField] SkillModel[] hp_cost_perks;
    [SerializeField] SkillModel freeuse_perk;
    [SerializeField] SkillModel golden;
    [SerializeField] LocalizedString no_hp_message;

    [NonSerialized] double damage;
    [NonSerialized] float hp_cost;
    [NonSerialized] int count;
    [NonSerialized] bool has_ult;
    [NonSerialized] bool has_freeuse;

    readonly Stack<Hit> hit_pool = new Stack<Hit>();
    readonly List<Hit> hits = new List<Hit>();

    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
        int i;
        for (i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) damage *= damage_mod;
        }
        count = default_count;
        for (i = 0; i < count_perks.Length; i++) {
            if (GM.data.skills.has(count_perks[i].tid)) count += count_mod;
        }
        hp_cost = default_hp_cost;
        for (i = 0; i < hp_cost_perks.Length; i++) {
            // Each hp perk lowers the cost: default 5 with two perks at hp_mod 1 gives 3.
            if (GM.data.skills.has(hp_cost_perks[i].tid)) hp_cost -= hp_mod;
        }
        // A null skill leaves its flag at the previous value.
        if (freeuse_perk != null) has_freeuse = GM.data.skills.has(freeuse_perk.tid);
        if (golden != null) has_ult = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }

    public override void deactivate() {
        base.deactivate();
        torment_effect.clear_pool();
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            // Strictly greater: with a cost of 3 the player needs more than 3 hp.
            if (GM.data.hp.get_value() > hp_cost) {
                return hit();
            } else {
                UI.text.show_message(GM.scene.get_shoot_point(), no_hp_message.value, UI.text.red);
                return false;
            }
        }
        return false;
    }

    Hit get_hit() {
        return hit_pool.Count > 0 ? hit_pool.Pop() : new Hit();
    }

    bool hit() {
        GM.scene.spawner.sort_monsters();
        List<Unit> monsters = GM.scene.spawner.get_monsters();
        // Every target is chosen before any takes damage, so deaths from this use don't change the
        // selection; the loop stops once count targets are collected.
        for (int i = 0; i < monsters.Count && hits.Count < count; i++) {
            Unit monster = monsters[i];
            if (Unit.is_interactable(monster)) {
                Hit hit = get_hit();
                Damage d = GM.get_damage(damage);
                // instant_death is set on the damage, which leaves the kill itself to take_damage.
                if (has_ult && !monster.monster_is_boss && monster.normalized_hp <= ult_hp_ratio) d.instant_death = true;
                hit.damage = d;
                hit.unit = monster;
                hits.Add(hit);
            }
        }
        if (hits.Count > 0) {
            bool dead = false;
            // Targets are damaged in reverse of collection order, and each record goes back to the
            // pool right after use.
            for (int i = hits.Count - 1; i > -1; i--) {
                hits[i].unit.take_damage(hits[i].damage);
                torment_effect.play_at(hits[i].unit.get_aim_point(), 0);
                dead |= hits[i].unit.is_dead;
                hit_pool.Push(hits[i]);
            }
            hits.Clear();
            // The cost is skipped only with the free-use perk and at least one target dead after
            // the hits.
            if (!has_freeuse || !dead) GM.data.hp.take_damage(hp_cost);
            controller.cooldown.start(GM.cdr.value);
            return true;
        }
        // With no target found, no hp is spent and no cooldown is started.
        return false;
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }

    /// <summary>
    /// Pairs a chosen target with its precomputed damage between selection and application.
    /// </summary>
    class Hit {
        public Unit unit;
        public Damage damage;
    }
}
