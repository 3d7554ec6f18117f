/*
 * Runs the basic weapon attack and an optional timed boost. reassemble counts the owned perks into
 * one BasicAttackInfo per weapon type and caches whether the boost skill is owned. activate
 * selects the weapon from the inventory weapon slot and keeps it in sync through the slot-changed
 * event. throw_weapon launches that weapon with the matching info. use starts the boost, which
 * raises attack speed and projectile speed while the duration runs, and update_frame ends it when
 * the duration finishes.
 */
using System;
using UnityEngine;

public class BasicAttack : AbilityCore
{
    [SerializeField] private float projectile_speed;
    [SerializeField] private float ulted_projectile_speed;
    [SerializeField] private float default_as;
    [SerializeField] private float ulted_as;
    [SerializeField] private WeaponModel defaul_weapon;
    [SerializeField] private float duration_mod;
    [SerializeField] private SkillModel ult;
    [SerializeField] private SkillModel[] duration_perks;

    [Header("dagger")] [SerializeField] private SkillModel[] dagger_art;
    [SerializeField] private SkillModel[] dagger_speed;

    [Header("hammer")] [SerializeField] private SkillModel[] hammer_art;
    [SerializeField] private SkillModel[] hammer_speed;

    [Header("razor")] [SerializeField] private SkillModel[] razor_art;
    [SerializeField] private SkillModel[] razor_speed;

    /// <summary>
    /// Per-weapon-type perk counts, refilled by reassemble and handed to the weapon on each throw.
    /// </summary>
    [NonSerialized] private readonly BasicAttackInfo dagger_info = new BasicAttackInfo();
    [NonSerialized] private readonly BasicAttackInfo hammer_info = new BasicAttackInfo();
    [NonSerialized] private readonly BasicAttackInfo razor_info = new BasicAttackInfo();

    /// <summary>
    /// True from a successful use until stop_ult puts the default attack speed back.
    /// </summary>
    [NonSerialized] private bool ult_active;
    [NonSerialized] private bool has_ult;
    [NonSerialized] private float extra_speed;
    private WeaponModel selected_weapon;
    
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    public override void init(Ability controller) {
        base.init(controller);
    }

    public override void reassemble() {
        base.reassemble();
        // Adds duration_mod once for each owned perk, so two owned perks with a mod of 1.5 add 3
        // to the duration.
        for (int i = 0; i < duration_perks.Length; i++) {
            if (GM.data.skills.has(duration_perks[i].tid)) {
                controller.duration.time += duration_mod;
            }
        }

        has_ult = GM.data.skills.has(ult.tid);
        // Without the boost skill the ability is marked unusable, although the weapon can still be
        // thrown.
        usable = has_ult;
        reassemle_info(dagger_art, dagger_speed, dagger_info);
        reassemle_info(hammer_art, hammer_speed, hammer_info);
        reassemle_info(razor_art, razor_speed, razor_info);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
    }

    /// <summary>
    /// Counts owned art perks and owned speed perks into info. For example, owning two of three art
    /// perks and no speed perks gives art 2 and speed 0.
    /// </summary>
    void reassemle_info(SkillModel[] art_perks, SkillModel[] speed_perks, BasicAttackInfo info) {
        info.art = 0;
        for (int i = 0; i < art_perks.Length; i++) {
            if (GM.data.skills.has(art_perks[i].tid)) {
                info.art++;
            }
        }

        info.speed = 0;
        for (int i = 0; i < speed_perks.Length; i++) {
            if (GM.data.skills.has(speed_perks[i].tid)) {
                info.speed++;
            }
        }
    }

    public override bool use() {
        // Fails while a boost is still running.
        if (!controller.duration.is_ready) {
            return false;
        }
        if (has_ult && controller.cooldown.is_ready) {
            controller.duration.start(0);
            controller.cooldown.start(GM.cdr.value);
            GM.set_attack_speed(ulted_as);
            ult_active = true;
            return true;
        }
        return false;
    }

    public override void activate() {
        base.activate();
        // Subscribes first, then runs the handler once for the weapon slot, so a weapon is
        // selected at once rather than on the next inventory change.
        GM.current_weapon = this;
        GM.set_attack_speed(default_as);
        GM.data.inventory.on_slot_changed.add(on_slot_changed);
        on_slot_changed(InventorySave.weapon_slot);
    }

    public override void deactivate() {
        if (selected_weapon != null) {
            selected_weapon.clear();
        }
        selected_weapon = null;
        GM.data.inventory.on_slot_changed.remove(on_slot_changed);
        // Puts back the default attack speed if the boost was cut short by deactivation.
        stop_ult();
    }

    void stop_ult() {
        if (ult_active) {
            ult_active = false;
            GM.set_attack_speed(default_as);
        }
    }

    /// <summary>
    /// Ends the boost on the first frame after the duration finishes.
    /// </summary>
    public override void update_frame() {
        base.update_frame();
        if (ult_active && controller.duration.is_ready) {
            stop_ult();
        }
    }

    /// <summary>
    /// Does nothing unless the ability is active, and activate is what sets selected_weapon.
    /// </summary>
    public void throw_weapon(Vector3 position, Vector3 rotation) {
        if (!is_active) {
            return;
        }
        GM.sounds.play(use_snd);
        float speed = projectile_speed;
        
        // The duration is only running during a boost, so the extra projectile speed applies only
        // then.
        if (!controller.duration.is_ready) {
            speed += ulted_projectile_speed;
        }
        Damage damage = GM.get_damage(GM.get_basic_attack_damage());
        damage.is_auto = true;
        BasicAttackInfo info;
        if (selected_weapon.weapon_type == WeaponModel.Type.dagger) {
            info = dagger_info;
        } else if(selected_weapon.weapon_type == WeaponModel.Type.hammer) {
            info = hammer_info;
        } else {
            info = razor_info;
        }
        selected_weapon.launch(position, GM.scene.aim, damage, speed, info);
        GM.on_weapon_throw.dispatch();
    }

    /// <summary>
    /// Clears the previous weapon model before replacing it.
    /// </summary>
    void select_weapon_model(WeaponModel weapon) {
        if (selected_weapon != null) {
            selected_weapon.clear();
        }
        selected_weapon = weapon;
    }

    /// <summary>
    /// Ignores changes to other slots. An empty weapon slot falls back to the default weapon.
    /// </summary>
    void on_slot_changed(int slot) {
        if (slot == InventorySave.weapon_slot) {
            Equipment equipment = GM.data.inventory.get_slot_item(InventorySave.weapon_slot);
            if (equipment != null) {
                select_weapon_model(equipment.model.get_weapon_model());
            } else {
                select_weapon_model(defaul_weapon);
            }
        }
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        // The damage row only appears once basic-attack damage is above 1. The tip formats it as a
        // whole percentage, so 1.5 shows as 150%.
        if (GM.basic_attack.value > 1) {
            damage_tip.set_value(GM.get_basic_attack_damage());
            tip.space(0.2f);
            add_tip_stat(LocalController.get_string(abilities_tab, damage_tag),damage_tip.str, tip);
        }
        if (has_ult) {
            tip.space(0.2f);
            add_tip_stat(LocalController.get_string(abilities_tab, duration_tag),duration_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        }
        if (show_stats) {
            tip.space(0.1f);
            if (has_ult) {
                add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
                add_tip_stat(LocalController.get_string(abilities_tab, activetime_tag),activetime_tip.str, tip);
            }
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}

/// <summary>
/// Holds the perk counts for one weapon type: speed is the number of owned speed perks and art is
/// the number of owned art perks.
/// </summary>
public class BasicAttackInfo
{
    public float speed;
    public int art;
}
