/*
 * Sets off an area explosion where a monster dies, while the ability is active. reassemble turns
 * owned perks into the damage, trigger chance, radius and heal flag. activate and deactivate
 * subscribe on_kill to the monster-killed event and unsubscribe it again. on_kill rolls the chance
 * and damages every interactable unit in range. A successful use runs the duration, and during it
 * every kill explodes.
 */
using System;
using UnityEngine;

public class CorpseBoomCore : AbilityCore
{
    [SerializeField] private AudioSet explosion_snd;
    [SerializeField] private PoolableParticles explosion_vfx;
    
    [SerializeField] private double default_damage;
    [SerializeField] private float default_size;
    [SerializeField] private float default_chance;
    [SerializeField] private float damage_mod;
    [SerializeField] private float size_mode;
    [SerializeField] private float chance_mod;
    [SerializeField] private float heal_value;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel[] chance_perks;
    [SerializeField] private SkillModel[] size_perks;
    [SerializeField] private SkillModel heal_perk;
    [SerializeField] private SkillModel golden;
    
    [NonSerialized] private double damage;
    [NonSerialized] private float chance;
    [NonSerialized] private float size;
    [NonSerialized] private bool has_ult;
    [NonSerialized] private bool can_heal;
    
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    public override bool use() {
        // Needs the golden skill, a ready cooldown and no duration already running.
        if (has_ult && controller.cooldown.is_ready && controller.duration.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            return true;
        }
        return false;
    }

    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
        // Damage perks multiply. For example, a base of 1 with a mod of 1.25 and two owned perks
        // gives 1.5625.
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                damage *= damage_mod;
            }
        }

        chance = default_chance;
        // Chance perks add. For example, a base of 0.1 with a mod of 0.05 and two owned perks
        // gives 0.2.
        for (int i = 0; i < chance_perks.Length; i++) {
            if (GM.data.skills.has(chance_perks[i].tid)) {
                chance += chance_mod;
            }
        }

        size = default_size;
        for (int i = 0; i < size_perks.Length; i++) {
            if (GM.data.skills.has(size_perks[i].tid)) {
                size += size_mode;
            }
        }
        has_ult = GM.data.skills.has(golden.tid);
        can_heal = GM.data.skills.has(heal_perk.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }

    public override void activate() {
        base.activate();
        GM.on_monster_killed.add(on_kill);
    }

    public override void deactivate() {
        base.deactivate();
        GM.on_monster_killed.remove(on_kill);
        // Clears pooled explosion effects so none outlive the ability.
        explosion_vfx.clear_pool();
    }

    void on_kill(Unit killed) {
        // Outside the duration the rolled chance applies. While the duration runs, c is 1, so the
        // check always passes, because Random.value never exceeds 1.
        float c = controller.duration.is_ready ? chance : 1;
        if (UnityEngine.Random.value < c) {
            Vector3 hit = killed.get_aim_point();
            explosion_vfx.play_at(hit);
            Damage d = GM.get_damage(damage);
            GM.sounds.play(explosion_snd);
            if (can_heal) {
                GM.data.hp.heal(heal_value);
            }
            AOEResult targets = GM.scene.aoe.get_results(hit, size);
            for (int i = 0; i < targets.count; i++) {
                // AOE hits are colliders, so each one is mapped back to its Unit. Units that are
                // not interactable are skipped.
                Unit unit = targets.results[i].gameObject.GetComponent<Unit>();
                if (Unit.is_interactable(unit)) {
                    unit.take_damage(d);
                }
            }
        }
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag),damage_tip.str, tip);
    }
}
