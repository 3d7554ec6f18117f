/*
 * Launches a vortex projectile that deals a burst of damage on explosion and repeated
 * damage-over-time ticks to enemies in its area. reassemble recomputes the inherited damage
 * multiplicatively, shortens the tick interval and lowers the shared controller cooldown from
 * owned perks, and records whether the golden perk is owned. throw_projectile hands the tick
 * interval and both handlers to vortex.launch, and each handler receives an AOEResult and damages
 * every interactable unit listed in it.
 */
using UnityEngine;

public class VortexCore : ProjectileCore
{
    [SerializeField] Vortex vortex;
    [SerializeField] float default_size = 1;
    [SerializeField] float default_dot_damage = 1;
    [SerializeField] float default_dot_time = 1;
    [SerializeField] float dot_time_mod;
    [SerializeField] float damage_mod;
    [SerializeField] float cd_mod;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] dot_rate_perks;
    [SerializeField] SkillModel[] cd_perks;
    [SerializeField] SkillModel golden;

    [System.NonSerialized] float size;
    [System.NonSerialized] float dot_rate;
    [System.NonSerialized] bool has_ult;

    #region LOGIC

    public override void reassemble()
    {
        base.reassemble();

        // damage and default_damage come from ProjectileCore; perks multiply it, e.g. 10 × 1.5 ×
        // 1.5 = 22.5 with two owned perks.
        damage = default_damage;

        for (int i = 0; i < damage_perks.Length; i++)
        {
            if (GM.data.skills.has(damage_perks[i].tid))
            {
                damage *= damage_mod;
            }
        }

        // Each perk subtracts from the tick interval, e.g. default_dot_time 1 with dot_time_mod
        // 0.2 and two owned perks gives 0.6.
        dot_rate = default_dot_time;
        for (int i = 0; i < dot_rate_perks.Length; i++)
        {
            if (GM.data.skills.has(dot_rate_perks[i].tid))
            {
                dot_rate -= dot_time_mod;
            }
        }

        for (int i = 0; i < cd_perks.Length; i++)
        {
            if (GM.data.skills.has(cd_perks[i].tid))
            {
                controller.cooldown.time -= cd_mod;
            }
        }

        has_ult = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }


    public override void deactivate()
    {
        vortex.clear_pool();
    }


    void on_explode(AOEResult aoe)
    {
        // One Damage value is built per explosion and shared by every unit hit; the third argument
        // is 3 with the golden perk and 0 otherwise.
        Damage damage = GM.get_damage(this.damage, 1, has_ult ? 3 : 0);
        for (int i = 0; i < aoe.count; i++)
        {
            Unit monster = aoe.results[i].gameObject.GetComponent<Unit>();
            if (Unit.is_interactable(monster))
            {
                monster.take_damage(damage);
            }
        }
    }


    void on_dot(AOEResult aoe)
    {
        // Ticks use default_dot_damage as it stands, so damage perks do not change damage over
        // time.
        Damage damage = GM.get_damage(default_dot_damage);
        for (int i = 0; i < aoe.count; i++)
        {
            Unit monster = aoe.results[i].gameObject.GetComponent<Unit>();
            if (Unit.is_interactable(monster))
            {
                monster.take_damage(damage);
            }
        }
    }


    protected override void throw_projectile()
    {
        vortex.launch(GM.scene.projectile_origin, GM.scene.aim, dot_rate, on_explode, on_dot);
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

    #endregion
}
