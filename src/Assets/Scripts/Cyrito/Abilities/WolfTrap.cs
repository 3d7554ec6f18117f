/*
 * Throws traps onto the ground and keeps at most trap_count of them; when the cap is reached, the
 * oldest trap is removed before a new one is placed. reassemble sets damage, the trap cap and the
 * stun duration from owned perks. Each trap gets get_damage as a callback and on_trap_triggered,
 * which applies the ult buff when the golden perk is owned. deactivate removes that buff, clears
 * the pool and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WolfTrap : ProjectileCore
{
    [SerializeField] Trap trap;
    [SerializeField] int max_count;
    [SerializeField] double damage_mod;
    [SerializeField] float stun_per_perk;
    [SerializeField] float default_stun_time;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] count_perks;
    [SerializeField] SkillModel[] stun_persk;
    [SerializeField] SkillModel golden_perk;
    [SerializeField] BuffModel ult_buff;

    [System.NonSerialized] int trap_count;
    [System.NonSerialized] float stun_duration;
    [System.NonSerialized] bool has_ult;
    /// <summary>
    /// Traps in placement order, so index 0 is always the oldest.
    /// </summary>
    [System.NonSerialized] List<Trap> traps;

    protected readonly StringNumber amount_tip = new StringNumber();

    public override void init(Ability controller)
    {
        base.init(controller);
        traps = new List<Trap>();
    }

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

        // max_count is the configured base; trap_count is the cap after perks, e.g. 2 plus one
        // perk gives 3.
        trap_count = max_count;
        for (int i = 0; i < count_perks.Length; i++)
        {
            if (GM.data.skills.has(count_perks[i].tid))
            {
                trap_count++;
            }
        }

        stun_duration = default_stun_time;
        for (int i = 0; i < stun_persk.Length; i++)
        {
            if (GM.data.skills.has(stun_persk[i].tid))
            {
                // Perks add to the stun, e.g. default_stun_time 1 with stun_per_perk 0.5 and two
                // owned perks gives 2.
                stun_duration += stun_per_perk;
            }
        }

        has_ult = GM.data.skills.has(golden_perk.tid);

        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
        amount_tip.set_value(trap_count);
    }

    public override void deactivate()
    {
        base.deactivate();
        // Removes the ult buff so it does not outlast the ability.
        GM.data.buffs.remove(ult_buff);
        trap.clear_pool();
        traps.Clear();
    }

    Damage get_damage() 
    {
        // Passed to traps as a method, so damage and stun are read whenever a trap calls it, not
        // when the trap is thrown.
        return GM.get_damage(damage, 1, stun_duration);
    }

    void on_trap_triggered() 
    {
        if (has_ult) 
        {
            GM.data.buffs.activate_buff(ult_buff);
        }
    }

    protected override void throw_projectile()
    {
        // At the cap, the oldest trap is removed and dropped from the list first.
        if (traps.Count == trap_count)
        {
            traps[0].remove();
            traps.RemoveAt(0);
        }

        GM.sounds.play(use_snd);
        var pos = GM.scene.aim;
        // Keeps the trap on the ground band, e.g. an aim y of 5 with a ground band from −2 to 1 is
        // clamped to 1.
        pos.y = Mathf.Clamp(pos.y, GM.scene.ground_min, GM.scene.ground_max);
        traps.Add(trap.launch(GM.scene.projectile_origin, pos, get_damage, on_trap_triggered));
    }

    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, amount_tag), amount_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats)
        {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
