/*
 * Adds a proc to the wolf's weapon hits: each weapon hit lowers a counter, and when it runs out
 * the hit deals this ability's own damage, plays a sound and spawns a particle effect. reassemble
 * turns learned skills into damage, crit multiplier and hit rate. activate subscribes on_hit to
 * weapon hits and attaches a hand effect. The optional ultimate, started through use, makes every
 * hit proc with multiplied damage until the controller's duration runs out, which update_frame
 * checks each frame.
 */
using UnityEngine;

public class OnHitCore : AbilityCore {
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    [SerializeField] ParticleSystem hand_effect;
    [SerializeField] PoolableParticles effect;
    [SerializeField] AudioSet on_hit_snd;
    [SerializeField] int frequency;
    [SerializeField] double damage_mod;
    [SerializeField] double crit_damage_mod;
    [SerializeField] double ult_damage;
    [SerializeField] double default_damage = 2;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] crit_damage_perks;
    [SerializeField] SkillModel[] rate_perks;
    [SerializeField] SkillModel crit_rate;
    [SerializeField] SkillModel golden;

    [System.NonSerialized] ParticleSystem hand_fx;
    /// <summary>
    /// Number of weapon hits needed per proc: frequency minus one per learned rate perk, so
    /// frequency 4 with one perk procs on every third hit.
    /// </summary>
    [System.NonSerialized] int curernt_rate;
    [System.NonSerialized] int counter;
    [System.NonSerialized] double crit_damage;
    [System.NonSerialized] double damage;
    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] bool has_crit_reset;
    [System.NonSerialized] bool ult_active;

    public override void reassemble() {
        base.reassemble();
        // Damage perks multiply: default 2 with two perks at damage_mod 1.5 gives 2 × 1.5 × 1.5 =
        // 4.5, which the P0 tip shows as 450%.
        damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) damage *= damage_mod;
        }
        crit_damage = 1;
        for (int i = 0; i < crit_damage_perks.Length; i++) {
            if (GM.data.skills.has(crit_damage_perks[i].tid)) crit_damage *= crit_damage_mod;
        }
        curernt_rate = frequency;
        for (int i = 0; i < rate_perks.Length; i++) {
            if (GM.data.skills.has(rate_perks[i].tid)) curernt_rate--;
        }
        has_ult = GM.data.skills.has(golden.tid);
        has_crit_reset = GM.data.skills.has(crit_rate.tid);
        // The proc works without the golden skill; only the ultimate needs it.
        usable = has_ult;
        // The counter starts full, so the first proc needs a full cycle of hits.
        counter = curernt_rate;
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }

    public override bool use() {
        if (controller.cooldown.is_ready && has_ult) {
            ult_active = true;
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
        }
        // Returns false in every case, including when the ultimate starts.
        return false;
    }

    public override void activate() {
        base.activate();
        GM.on_weapon_hit.add(on_hit);
        hand_fx = Object.Instantiate(hand_effect);
        hand_fx.transform.SetParent(GM.scene.wolf.right_hand);
        hand_fx.transform.localPosition = Vector3.zero;
    }

    public override void deactivate() {
        base.deactivate();
        GM.on_weapon_hit.remove(on_hit);
        effect.clear_pool();
        // The null check makes repeated deactivate calls harmless.
        if (hand_fx != null) {
            Object.Destroy(hand_fx.gameObject);
            hand_fx = null;
        }
    }

    public override void update_frame() {
        base.update_frame();
        if (ult_active && controller.duration.is_ready) ult_active = false;
    }

    void on_hit(Unit unit) {
        counter--;
        // During the ultimate, every hit procs regardless of the count.
        if (ult_active) counter = 0;
        if (counter > 0) return;
        counter = curernt_rate;
        if (Unit.is_interactable(unit)) {
            Damage d = GM.get_damage(ult_active ? damage * ult_damage : damage, crit_damage);
            unit.take_damage(d);
            // Zeroing instead of refilling makes the following hit proc too, because that hit
            // drops the counter below one.
            if (has_crit_reset && d.critical) counter = 0;
        }
        GM.sounds.play(on_hit_snd);
        effect.play_at(unit.get_aim_point(), 0);
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            if (has_ult) {
                add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
                add_tip_stat(LocalController.get_string(abilities_tab, activetime_tag), activetime_tip.str, tip);
            }
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
