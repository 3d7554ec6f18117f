/*
 * Manages stationary towers whose damage, crit multiplier and attack cooldown live in static Tower
 * fields shared by every tower. reassemble recomputes these from owned perks along with the tower
 * count, pushes the attack cooldown at once, and rebuilds the towers at scene build points when
 * the count changed while the ability is active. use starts the ult, which scales the attack
 * cooldown by ult_as_bonus until the controller duration is ready. deactivate clears all towers
 * and resets the counters.
 */
using UnityEngine;

public class WolfTower : AbilityCore
{
    #region REFERENCES

    [SerializeField] Tower prefab;
    [SerializeField] double default_damage;
    [SerializeField] int default_count;
    [SerializeField] float default_as;

    [SerializeField] float as_mod;
    [SerializeField] float crit_damage_mod;
    [SerializeField] float damage_mod;
    [SerializeField] float ult_duration;
    [SerializeField] float ult_as_bonus;

    [SerializeField] SkillModel[] crit_damage_perks;
    [SerializeField] SkillModel[] as_perks;
    [SerializeField] SkillModel[] count_perks;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel golden_perk; 
    
    
    /// <summary>
    /// Stays 0 until reassemble runs, and is set back to 0 on deactivate.
    /// </summary>
    [System.NonSerialized] int max_count;
    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] bool ult_active;
    [System.NonSerialized] float attack_speed;

    protected readonly StringNumber amount_tip = new StringNumber();
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");
    #endregion

    public override void init(Ability controller)
    {
        base.init(controller);
        max_count = 0;
    }

    public override void reassemble()
    {
        base.reassemble();

        //damage
        Tower.damage = default_damage;
        // Writes the static Tower.damage, so the value is shared by every tower; perks multiply
        // it, e.g. 10 × 1.2 = 12 with one perk.
        for (int i = 0; i < damage_perks.Length; i++)
        {
            if (GM.data.skills.has(damage_perks[i].tid))
            {
                Tower.damage *= damage_mod;
            }
        }

        //count
        max_count = default_count;
        // Each owned count perk adds one tower, e.g. default_count 2 with one perk gives 3.
        for (int i = 0; i < count_perks.Length; i++)
        {
            if (GM.data.skills.has(count_perks[i].tid))
            {
                max_count++;
            }
        }

        //attack speed
        attack_speed = default_as;
        for (int i = 0; i < as_perks.Length; i++)
        {
            if (GM.data.skills.has(as_perks[i].tid))
            {
                // The result becomes Tower.attack_cd, so it acts as a cooldown; as_mod 0.9 with
                // two perks turns 1 into 0.81.
                attack_speed *= as_mod;
            }
        }
        // Applies the new value at once, taking any running ult into account.
        set_attack_speed();

        //crit damage
        Tower.crit_damage = 1;
        for (int i = 0; i < crit_damage_perks.Length; i++)
        {
            if (GM.data.skills.has(crit_damage_perks[i].tid))
            {
                Tower.crit_damage *= crit_damage_mod;
            }
        }

        //ult
        has_ult = GM.data.skills.has(golden_perk.tid);
        // The ability can be triggered by the player only with the golden perk.
        usable = has_ult;

        // If it is in battle, immediately apply changes to the towers
        if (Tower.count != max_count && controller.is_active) 
        {
            // Towers are rebuilt from scratch; positions is read at indices 0 to max_count − 1, so
            // the scene must supply at least that many build points.
            prefab.clear_pool();
            var positions = GM.scene.get_build_points();
            for (int i = 0; i < max_count; i++)
            {
                prefab.install(positions[i]);
            }
        }

        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(Tower.damage);
        amount_tip.set_value(max_count);
    }


    void set_attack_speed() 
    {
        // With the ult on, the cooldown is multiplied by the bonus, e.g. 0.81 × 0.5 = 0.405.
        Tower.attack_cd = ult_active ? attack_speed * ult_as_bonus : attack_speed;
    }

    public override void deactivate()
    {
        base.deactivate();
        prefab.clear_pool();
        // Tower.count is static, so it is reset here together with the pool.
        Tower.count = 0;
        max_count = 0;
        ult_active = false;
    }

    public override void activate()
    {
        base.activate();
        // Each activation starts with the normal attack cooldown.
        ult_active = false;
    }

    public override bool use()
    {
        if (has_ult && controller.cooldown.is_ready) 
        {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            ult_active = true;
            // The ult takes effect on the towers immediately, not on the next reassemble.
            set_attack_speed();
            return true;
        }
        return false;
    }

    public override void update_frame()
    {
        base.update_frame();

        // When the ult duration runs out, the normal attack cooldown is restored.
        if (ult_active && controller.duration.is_ready) 
        {
            ult_active = false;
            set_attack_speed();
        }
    }

    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, amount_tag), amount_tip.str, tip);

        if (show_stats)
        {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
