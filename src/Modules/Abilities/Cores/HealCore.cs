/*
 * Heals the player and adds a damage bonus while health is full. reassemble sets the heal amount,
 * lowers the cooldown and builds the full-health damage multiplier from owned perks. use heals on
 * a ready cooldown. Every frame, update_frame ticks a separate passive timer that heals
 * periodically once the golden skill is owned. It also publishes the multiplier to
 * GM.full_heal_damage, which deactivate resets to 1.
 */
using UnityEngine;

public class HealCore : AbilityCore
{
    [SerializeField] private float heal_amount;
    [SerializeField] private float passive_heal;
    [SerializeField] private ManualCooldown passive_cooldown;
    [SerializeField] private double damage_mod;
    [SerializeField] private float power_mod;
    [SerializeField] private float cd_per_perk;
    [SerializeField] private SkillModel[] cd_perks;
    [SerializeField] private SkillModel[] power_perks;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel golden;

    private float heal;
    private double damage;

    public override void reassemble() {
        base.reassemble();
        heal = heal_amount;
        for (int i = 0; i < power_perks.Length; i++) {
            if (GM.data.skills.has(power_perks[i].tid)) {
                // Power perks multiply the heal. For example, 10 with a mod of 1.5 and one owned
                // perk gives 15.
                heal *= power_mod;
            }
        }
        for (int i = 0; i < cd_perks.Length; i++) {
            if (GM.data.skills.has(cd_perks[i].tid)) {
                controller.cooldown.time -= cd_per_perk;
            }
        }
        // Damage perks add to a neutral 1. For example, a mod of 0.1 with two owned perks gives
        // 1.2.
        damage = 1;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                damage += damage_mod;
            }
        }
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
    }

    public override void update_frame() {
        base.update_frame();
        // The passive timer ticks by the ability's timeline delta every frame, even without the
        // golden skill.
        passive_cooldown.update(controller.timeline.delta_time);
        // The golden skill is checked each frame rather than cached, so it takes effect without a
        // reassemble.
        if (GM.data.skills.has(golden.tid) && passive_cooldown.is_ready) {
            passive_cooldown.start(0);
            GM.data.hp.heal(passive_heal);
        }
        // The bonus applies only while health is full, and falls back to 1 otherwise.
        GM.full_heal_damage = GM.data.hp.is_full ? damage : 1;
    }

    public override void deactivate() {
        base.deactivate();
        // Keeps the bonus from lingering after the ability is removed.
        GM.full_heal_damage = 1;
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            GM.sounds.play(use_snd);
            GM.data.hp.heal(heal);
            return true;
        }
        return false;
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}
