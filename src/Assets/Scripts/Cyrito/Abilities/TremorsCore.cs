/*
 * Runs a passive ability that strikes a random point in the enemy field at intervals, damaging
 * enemies in an area around it and, with knock perks, knocking them upward. init must run before
 * reassemble, because it creates the two Cooldown objects whose times reassemble rewrites from the
 * owned perks. Each frame, update_frame ticks either the normal rate or, while the ult is on, the
 * separate ult_rate, and calls hit when the active one triggers. use starts the ult only when the
 * golden perk is owned and both controller timers are ready, and update_frame turns the ult off
 * once the controller duration is ready again.
 */
using UnityEngine;

public class TremorsCore : AbilityCore
{
    [SerializeField] AudioSet tremor_snd;
    [SerializeField] PoolableParticles tremor_effect;
    [SerializeField] double default_damage;
    [SerializeField] float size;
    
    [SerializeField] float default_rate = 1;
    [SerializeField] float rate_mod;
    [SerializeField] float damage_mod;
    [SerializeField] float knock_mod;
    [SerializeField] float ult_rate_time;

    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] rate_perks;
    [SerializeField] SkillModel[] knock_perks;
    [SerializeField] SkillModel golden;

    [System.NonSerialized] double damage;
    [System.NonSerialized] Cooldown rate;
    [System.NonSerialized] Cooldown ult_rate;
    [System.NonSerialized] Vector2 knock;
    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] bool ult_active;


    /// <summary>
    /// The standard "P0" format multiplies by 100 and drops decimals, so a damage of 1.5 is
    /// displayed as 150%.
    /// </summary>
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");



    #region LOGIC

    public override void init(Ability controller)
    {
        base.init(controller);

        // Both cooldowns run on the controller's timeline; rate.time is overwritten on every
        // reassemble, while ult_rate keeps ult_rate_time.
        rate = new Cooldown(default_rate, controller.timeline);
        ult_rate = new Cooldown(ult_rate_time, controller.timeline);
    }
    

    public override bool use()
    {
        // All three must hold, so the ult cannot be restarted while the previous duration is still
        // running.
        if (controller.cooldown.is_ready && controller.duration.is_ready && has_ult)
        {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            // Resets the ult strike timer before the ult starts, so its strike count begins fresh
            // for this activation.
            ult_rate.reset();
            ult_active = true;
            return true;
        }
        return false;
    }


    public override void reassemble()
    {
        base.reassemble();
        damage = default_damage;

        // Perks stack multiplicatively, e.g. default_damage 10 with damage_mod 1.2 and two owned
        // perks gives 10 × 1.2 × 1.2 = 14.4.
        for (int i = 0; i < damage_perks.Length; i++)
        {
            if (GM.data.skills.has(damage_perks[i].tid))
            {
                damage *= damage_mod;
            }
        }

        rate.time = default_rate;

        // Perks stack by subtraction from the strike interval, e.g. default_rate 1 with rate_mod
        // 0.2 and two owned perks gives 0.6.
        for (int i = 0; i < rate_perks.Length; i++)
        {
            if (GM.data.skills.has(rate_perks[i].tid))
            {
                rate.time -= rate_mod;
            }
        }

        // Resetting to 0 first keeps repeated reassemble calls from piling up knock; only the y
        // component is ever set, so knock.x stays at its default of zero.
        knock.y = 0;
        for (int i = 0; i < knock_perks.Length; i++)
        {
            if (GM.data.skills.has(knock_perks[i].tid))
            {
                knock.y += knock_mod;
            }
        }


        has_ult = GM.data.skills.has(golden.tid);
        // The ability can only be triggered by the player when the golden perk is owned.
        usable = has_ult;

        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
    }


    public override void deactivate()
    {
        tremor_effect.clear_pool();
    }


    public override void update_frame()
    {
        base.update_frame();

        // While the ult is on, only ult_rate is checked, so the normal rate does not trigger
        // strikes in that time.
        if (ult_active)
        {
            if (ult_rate.trigger_check())
            {
                hit();
            }
        }
        else if (rate.trigger_check())
        {
            hit();
        }

        // Ends the ult as soon as the controller duration is ready again.
        if (controller.duration.is_ready && ult_active)
        {
            ult_active = false;
        }
    }
    

    void hit()
    {
        var bounds = GM.scene.enemy_field;
        // The margin keeps strikes in the middle half of the field's height, e.g. a field 8 units
        // tall gives a margin of 2, so y lies between min.y + 2 and max.y − 2.
        float margin = bounds.size.y * 0.25f;
        float x = Random.Range(bounds.min.x, bounds.max.x);
        float y = Random.Range(bounds.min.y + margin, bounds.max.y - margin);
        Vector3 pos = new Vector3(x, y);

        tremor_effect.play_at(pos, 0f);
        GM.sounds.play(tremor_snd);

        var result = GM.scene.aoe.get_results(pos, size);

        for (int i = 0; i < result.count; i++)
        {
            Unit monster = result.results[i].gameObject.GetComponent<Unit>();
            if (Unit.is_interactable(monster))
            {
                monster.take_damage(GM.get_damage(damage));
                // Knock is applied only when at least one knock perk is owned, and never to
                // bosses.
                if (knock.y > 0 && !monster.monster_is_boss)
                {
                    monster.jump(knock);
                }
            }
        }
    }


    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);

        if (show_stats)
        {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }

    #endregion

}
