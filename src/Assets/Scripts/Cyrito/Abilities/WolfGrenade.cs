/*
 * Throws a grenade whose damage and crit multiplier come from owned perks. With the knock perk the
 * grenade also gets a knock force, and with the golden perk every enemy caught in an explosion
 * shortens the ability's cooldown. reassemble must run before throwing, since throw_projectile
 * reads damage, crit_damage and knock_force.
 */
using UnityEngine;

public class WolfGrenade : ProjectileCore
{
    [SerializeField] Grenade grenade;
    [SerializeField] float default_knock_force;
    [SerializeField] double damage_mod;
    [SerializeField] double crit_damage_mod;
    [SerializeField] float cd_mod;
    [SerializeField] float ult_cd_reduction;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] crit_damage_perks;
    [SerializeField] SkillModel[] cd_perks;
    [SerializeField] SkillModel knock_perk;
    [SerializeField] SkillModel ult_perk;

    [System.NonSerialized] bool has_gold;
    [System.NonSerialized] float knock_force;

    public override void reassemble()
    {
        base.reassemble();
        damage = default_damage;

        for (int i = 0; i < damage_perks.Length; i++)
        {
            if (GM.data.skills.has(damage_perks[i].tid))
            {
                damage *= damage_mod;
            }
        }

        for (int i = 0; i < cd_perks.Length; i++)
        {
            if (GM.data.skills.has(cd_perks[i].tid))
            {
                controller.cooldown.time -= cd_mod;
            }
        }

        // crit_damage starts at 1 and stacks multiplicatively, e.g. crit_damage_mod 1.5 with two
        // owned perks gives 2.25.
        crit_damage = 1;
        for (int i = 0; i < crit_damage_perks.Length; i++)
        {
            if (GM.data.skills.has(crit_damage_perks[i].tid))
            {
                crit_damage *= crit_damage_mod;
            }
        }

        has_gold = GM.data.skills.has(ult_perk.tid);
        // Knock is all or nothing: the full default force with the perk, otherwise 0.
        knock_force = GM.data.skills.has(knock_perk.tid) ? default_knock_force : 0;

        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }


    void on_explode(AOEResult result)
    {
        if (has_gold)
        {
            // The cooldown cut scales with the number of hits, e.g. ult_cd_reduction 0.5 and 4
            // units in the result cut it by 2.
            controller.cooldown.reduce(ult_cd_reduction * result.count);
        }
    }
    

    public override void deactivate()
    {
        grenade.clear_pool();
    }


    protected override void throw_projectile()
    {
        GM.sounds.play(use_snd);
        // Damage is captured as a Damage value when the grenade is thrown, so later perk changes
        // do not affect grenades already in flight.
        grenade.launch(GM.scene.projectile_origin, GM.scene.aim , GM.get_damage(damage, crit_damage), on_explode).set_knock_force(knock_force);
    }

    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);

        if (show_stats)
        {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
