/*
 * Fires a bouncing fireball toward the aim point. reassemble turns owned perks into a lower
 * cooldown, a damage multiplier, a crit-damage multiplier and a bounce count, and caches the
 * golden flag. throw_projectile passes all of these to the fireball together with the scene's
 * horizontal bounds and the clamped ground height.
 */
using UnityEngine;

public class FireballCore : ProjectileCore
{
    [SerializeField] private Fireball fireball;
    [SerializeField] private PoolableParticles boom;
    [SerializeField] private int default_bounces;
    [SerializeField] private double damage_mod;
    [SerializeField] private double crit_damage_mod;
    [SerializeField] private double damage_per_bounce;
    [SerializeField] private float cd_mod;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel[] cd_perks;
    [SerializeField] private SkillModel[] crit_damage_perks;
    [SerializeField] private SkillModel[] bounces_perks;
    [SerializeField] private SkillModel golden;

    private bool has_gold;
    private int bounces;

    protected readonly StringNumber bounce_tip = new StringNumber();

    public override void init(Ability controller) {
        base.init(controller);
        // Hands the explosion particles to the fireball, so its impacts can play them.
        fireball.set_boom(boom);
    }

    public override void reassemble() {
        base.reassemble();
        for (int i = 0; i < cd_perks.Length; i++) {
            if (GM.data.skills.has(cd_perks[i].tid)) {
                // Each owned cooldown perk subtracts cd_mod from the cooldown time.
                controller.cooldown.time -= cd_mod;
            }
        }

        damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                // Damage perks multiply. For example, a base of 1 with a mod of 1.2 and two owned
                // perks gives 1.44.
                damage *= damage_mod;
            }
        }

        // Starts at a neutral multiplier of 1, so crit damage is unchanged without perks.
        crit_damage = 1;
        for (int i = 0; i < crit_damage_perks.Length; i++) {
            if (GM.data.skills.has(crit_damage_perks[i].tid)) {
                crit_damage *= crit_damage_mod;
            }
        }

        bounces = default_bounces;
        for (int i = 0; i < bounces_perks.Length; i++) {
            if (GM.data.skills.has(bounces_perks[i].tid)) {
                bounces ++;
            }
        }
        has_gold = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
        bounce_tip.set_value(bounces);
    }

    public override void deactivate() {
        // Clears both pools, the fireballs and their explosion effects.
        fireball.clear_pool();
        boom.clear_pool();
    }

    protected override void throw_projectile() {
        GM.sounds.play(use_snd);
        var area = GM.scene.bounds;
        Vector3 aim = GM.scene.aim;
        // Keeps the target height inside the ground band, so an aim above or below the ground is
        // pulled to its edge.
        float max_y = Mathf.Clamp(aim.y, GM.scene.ground_min, GM.scene.ground_max);
        // The final argument is the per-bounce damage factor with the golden skill, and a neutral
        // 1 without it.
        fireball.launch(GM.scene.projectile_origin, aim,GM.get_damage(damage, crit_damage), 
            bounces, new Vector2(area.min.x, area.max.x), max_y, has_gold ? damage_per_bounce : 1);
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag),damage_tip.str, tip);
        // The bounce row is hidden when the fireball cannot bounce.
        if (bounces > 0) {
            add_tip_stat(LocalController.get_string(abilities_tab, bounces_tag),bounce_tip.str, tip);
        }
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}
