/*
 * Runs a reactive ability with no manual use: while it is active, a spawned blob shoots enemies
 * that hit the player, and with the mimic perk it also shoots enemies the player's weapon hits.
 * activate instantiates the blob and subscribes both handlers to the global hit events, and
 * deactivate destroys the blob and unsubscribes them. reassemble sets additive damage and lowers
 * the shared controller cooldown from owned perks. With the golden perk, the counterattack deals
 * double damage while player health is below 30%.
 */
using UnityEngine;

public class VengenceCore : AbilityCore
{
    [SerializeField] VengenceBlob prefab;
    [SerializeField] SimpleRay ray;
    [SerializeField] double default_damage;
    [SerializeField] double dmg_mod;
    [SerializeField] float cd_mod;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] cd_perks;
    [SerializeField] SkillModel mimic_perk;
    [SerializeField] SkillModel golden_perk;

    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] bool has_mimic;
    [System.NonSerialized] double damage;
    [System.NonSerialized] float cd;
    /// <summary>
    /// Null while the core is inactive; set by activate and cleared by deactivate.
    /// </summary>
    VengenceBlob blob;

    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");


    #region LOGIC

    public override void reassemble()
    {
        base.reassemble();

        damage = default_damage;

        for (int i = 0; i < damage_perks.Length; i++)
        {
            if (GM.data.skills.has(damage_perks[i].tid))
            {
                // Perks add to the damage, e.g. default_damage 1 with dmg_mod 0.25 and two owned
                // perks gives 1.5.
                damage += dmg_mod;
            }
        }

        for (int i = 0; i < cd_perks.Length; i++)
        {
            if (GM.data.skills.has(cd_perks[i].tid))
            {
                controller.cooldown.time -= cd_mod;
            }
        }

        has_ult = GM.data.skills.has(golden_perk.tid);
        has_mimic = GM.data.skills.has(mimic_perk.tid);

        damage_tip.set_value(damage);
    }


    public override void deactivate()
    {
        base.deactivate();
        // Guards against deactivate running when no blob was spawned.
        if (blob != null) 
        {
            Destroy(blob.gameObject);
        }

        blob = null;

        GM.on_player_hit.remove(on_hit);
        GM.on_weapon_hit.remove(on_weapon_hit);
    }


    public override void activate()
    {
        base.activate();

        blob = Instantiate(prefab);
        blob.set_anchor(GM.scene.blob_place.position);
        blob.gameObject.SetActive(true);

        GM.on_player_hit.add(on_hit);
        GM.on_weapon_hit.add(on_weapon_hit);
    }


    void on_hit(Unit monster)
    {
        // The handler unsubscribes itself once the core is no longer active; the rest of this call
        // still runs.
        if (!is_active)
        {
            GM.on_player_hit.remove(on_hit);
        }

        // Counterattacks are limited by the controller cooldown; a cooldown time of 0 is never
        // started, so every hit is answered.
        if (controller.cooldown.is_ready)
        {
            ray.show(blob.position, monster.get_aim_point(), 0.1f);
            monster.take_damage(calc_damage());

            if (controller.cooldown.time > 0)
            {
                controller.cooldown.start(0);
            }
        }
    }

    void on_weapon_hit(Unit monster)
    {
        if (!is_active)
        {
            GM.on_weapon_hit.remove(on_weapon_hit);
        }

        // Weapon-hit shots ignore the cooldown and always use plain damage, without the low-health
        // doubling.
        if (has_mimic) 
        {
            ray.show(blob.position, monster.get_aim_point(), 0.1f);
            monster.take_damage(GM.get_damage(damage));
        }
    }


    Damage calc_damage()
    {
        // With the golden perk and health below 30%, damage is doubled, e.g. 1.5 becomes 3.
        bool twice = has_ult && GM.data.hp.normalized < 0.3f;
        return GM.get_damage(twice ? damage * 2 : damage);
    }


    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);

        if (show_stats)
        {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }


    #endregion

    /// <summary>
    /// Always refuses manual use, so Ability.use never counts a use or dispatches on_ability_use
    /// for this core.
    /// </summary>
    public override bool use()
    {
        return false;
    }
}
