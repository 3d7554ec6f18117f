/*
 * Places an ice blast at the aim point, with perk-scaled damage, radius and cooldown. With the
 * golden skill, each blast gets a callback that launches one more blast where the first one is.
 */
using System;
using UnityEngine;

public class IceBlastCore : ProjectileCore
{
    [SerializeField] private IceBlast blast;
    [SerializeField] private float default_size = 1;
    [SerializeField] private float damage_mod;
    [SerializeField] private float size_mod;
    [SerializeField] private float cd_mod;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel[] cd_perks;
    [SerializeField] private SkillModel[] size_perks;
    [SerializeField] private SkillModel golden;
    [NonSerialized] private float size;
    [NonSerialized] private bool has_ult;

    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                // Damage perks multiply the default damage once per owned perk.
                damage *= damage_mod;
            }
        }
        for (int i = 0; i < cd_perks.Length; i++) {
            if (GM.data.skills.has(cd_perks[i].tid)) {
                controller.cooldown.time -= cd_mod;
            }
        }
        
        size = default_size;
        for (int i = 0; i < size_perks.Length; i++) {
            if (GM.data.skills.has(size_perks[i].tid)) {
                // Size perks add. For example, a default of 1 with a mod of 0.25 and two owned
                // perks gives 1.5.
                size += size_mod;
            }
        }
        has_ult = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }

    public override void deactivate() {
        blast.clear_pool();
    }

    /// <summary>
    /// Relaunches at the finished blast's own position with fresh damage. The callback is null, so
    /// the repeat happens once and does not chain.
    /// </summary>
    void repeat_explosion(IceBlast blast) {
        blast.launch(blast.transform.position, size, GM.get_damage(damage), null);
    }

    /// <summary>
    /// The golden skill chooses the overload that takes a repeat callback.
    /// </summary>
    protected override void throw_projectile() {
        if (has_ult) {
            blast.launch(GM.scene.aim, size, GM.get_damage(damage), repeat_explosion);
        } else {
            blast.launch(GM.scene.aim, size, GM.get_damage(damage));
        }
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag),damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}
