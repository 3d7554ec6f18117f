/*
 * Temporarily raises critical-hit chance. init builds one modifier from the base chance. use adds
 * it to the global crit chance and starts both cooldown and duration. update_frame disables the
 * modifier once the duration has finished, and deactivate disables it too. Duration perks lengthen
 * the effect.
 */
using System;
using UnityEngine;

public class FortuneCore : AbilityCore
{
    [SerializeField] private float duration_mod;
    [SerializeField] private double base_crit_chance;
    [SerializeField] private SkillModel[] duration_perks;

    /// <summary>
    /// The same modifier instance is reused across uses, and disable removes its effect.
    /// </summary>
    [NonSerialized] private MutableDouble.Modifier modifier;
    /// <summary>
    /// Set by use and cleared by update_frame, so the modifier is disabled once per activation.
    /// </summary>
    [NonSerialized] private bool ult_active;

    protected readonly StringNumber crit_tip = new StringNumber("{0}%");

    public override void init(Ability controller) {
        base.init(controller);
        modifier = new MutableDouble.Modifier(base_crit_chance);
    }

    public override void reassemble() {
        base.reassemble();
        for (int i = 0; i < duration_perks.Length; i++) {
            if (GM.data.skills.has(duration_perks[i].tid)) {
                // Adds duration_mod once per owned duration perk.
                controller.duration.time += duration_mod;
            }
        }
        // Resets the bonus to the configured base on every reassemble.
        modifier.value = base_crit_chance;
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        // Stored as a fraction and shown as a percent, so 0.25 displays as 25%.
        crit_tip.set_value(base_crit_chance * 100);
    }

    public override void deactivate() {
        base.deactivate();
        // Drops the bonus at once if the ability is removed mid-effect.
        modifier.disable();
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            ult_active = true;
            GM.crit_chance.add_additive_mod(modifier);
            return true;
        }
        return false;
    }

    public override void update_frame() {
        base.update_frame();
        if (ult_active && controller.duration.is_ready) {
            ult_active = false;
            modifier.disable();
        }
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, duration_tag),duration_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, crit_tag),crit_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, activetime_tag),activetime_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}
