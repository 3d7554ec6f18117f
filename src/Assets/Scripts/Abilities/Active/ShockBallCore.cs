/*
 * Drops a shock ball at the aim point that damages units for a set time. reassemble turns learned
 * skills into damage, crit multiplier and lifetime. The ball calls back into on_hit for each unit
 * it hits, and with the golden perk a critical hit prolongs the ball that dealt it.
 */
using UnityEngine;

public class ShockBallCore : AbilityCore {
    [SerializeField] ShockBall ball_prefab;
    [SerializeField] float default_time;
    [SerializeField] double default_damage;
    [SerializeField] double damage_mod;
    [SerializeField] double crit_damage_mod;
    [SerializeField] float duration_mod;
    [SerializeField] float crit_duration;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] crit_damage_perks;
    [SerializeField] SkillModel[] duration_perks;
    [SerializeField] SkillModel golden_perk;

    double damage;
    double crit_damage;
    float time;
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    public override void init(Ability controller) {
        base.init(controller);
    }

    public override void reassemble() {
        base.reassemble();
        // Damage and crit perks multiply from their bases while duration perks add: default_time 3
        // with two perks at duration_mod 1 gives 5.
        damage = default_damage;
        int i;
        for (i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) damage *= damage_mod;
        }
        time = default_time;
        for (i = 0; i < duration_perks.Length; i++) {
            if (GM.data.skills.has(duration_perks[i].tid)) time += duration_mod;
        }
        // 1 is the neutral crit multiplier, used when no crit perk is learned.
        crit_damage = 1;
        for (i = 0; i < crit_damage_perks.Length; i++) {
            if (GM.data.skills.has(crit_damage_perks[i].tid)) crit_damage *= crit_damage_mod;
        }
        cooldown_tip.set_value(controller.cooldown.time);
        duration_tip.set_value(time);
        damage_tip.set_value(damage);
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            drop_ball();
            controller.cooldown.start(GM.cdr.value);
            return true;
        }
        return false;
    }

    void on_hit(ShockBall ball, Unit unit) {
        Damage d = GM.get_damage(damage, crit_damage);
        // The golden skill is looked up on each hit rather than cached in reassemble; prolonging
        // happens before the damage is applied.
        if (d.critical && GM.data.skills.has(golden_perk.tid)) ball.prolong(crit_duration);
        unit.take_damage(d);
    }

    void drop_ball() {
        // on_hit is passed as the callback, so each ball reports its own hits together with
        // itself.
        ball_prefab.launch(GM.scene.aim, time, on_hit);
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, duration_tag), duration_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
