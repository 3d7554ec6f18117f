/*
 * Configures and drives a placed portal. reassemble writes damage, radius and attack cooldown into
 * static fields on Portal, so every portal instance shares them. activate places one portal at the
 * scene's portal spot. use starts the cooldown and triggers the portal's teleport; with the golden
 * perk, each teleport reports how many monsters it moved, and that count shortens the cooldown.
 */
using System;
using UnityEngine;

public class PortalCore : AbilityCore {
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    [SerializeField] Portal prefab;
    [SerializeField] double default_damage;
    [SerializeField] float default_radius;
    [SerializeField] float default_as;
    [SerializeField] double damage_mod;
    [SerializeField] float radius_mod;
    [SerializeField] float as_mod;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel[] as_perks;
    [SerializeField] SkillModel[] radius_perks;
    [SerializeField] SkillModel golden_perk;

    [NonSerialized] bool has_ult;
    [NonSerialized] float attack_speed;
    [NonSerialized] bool portal_attack;

    Portal portal;

    public override void reassemble() {
        base.reassemble();
        Portal.damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) Portal.damage *= damage_mod;
        }
        // Radius and attack-speed perks add to their base, unlike damage perks, which multiply.
        Portal.radius = default_radius;
        for (int i = 0; i < radius_perks.Length; i++) {
            if (GM.data.skills.has(radius_perks[i].tid)) Portal.radius += radius_mod;
        }
        float att_speed = default_as;
        for (int i = 0; i < as_perks.Length; i++) {
            if (GM.data.skills.has(as_perks[i].tid)) att_speed += as_mod;
        }
        // Attack speed becomes a period: speed 2 plus one 0.5 perk is 2.5 attacks per second, so
        // attack_cd is 0.4.
        Portal.attack_cd = 1f / att_speed;
        has_ult = GM.data.skills.has(golden_perk.tid);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(Portal.damage);
    }

    public override void activate() {
        base.activate();
        portal = prefab.place(GM.scene.portal_place.position);
        // Removing before adding leaves exactly one subscription, even when the placed portal
        // already carried this handler.
        portal.on_teleport -= on_teleport;
        portal.on_teleport += on_teleport;
    }

    public override void deactivate() {
        base.deactivate();
        prefab.clear_pool();
        portal = null;
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            // Relies on activate having set portal; after deactivate it is null.
            portal.activate_teleport();
            return true;
        }
        return false;
    }

    public void on_teleport(int monster_count) {
        // The cooldown is reduced by monster_count, so more monsters moved means sooner reuse.
        if (has_ult) controller.cooldown.reduce(monster_count);
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
