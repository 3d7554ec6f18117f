/*
 * Drops a volley of meteors around the aim point. reassemble sets damage, the crit multiplier and
 * the meteor count from owned perks. use launches one meteor at the aim, then more at scattered
 * points with a growing delay. With the golden skill, each critical scattered meteor adds another,
 * up to extra_count more. launch_meteor reports whether the meteor's rolled damage was critical.
 */
using System;
using UnityEngine;

public class MeteorCore : AbilityCore
{
    [SerializeField] private Meteor meteor_prefab;
    [SerializeField] private int default_count;
    [SerializeField] private int extra_count;
    [SerializeField] private Vector2 launch_height;
    [SerializeField] private Vector2 launch_offset;
    [SerializeField] private float scatter;
    [SerializeField] private float delay;
    [SerializeField] private float fall_time;
    [SerializeField] private double default_damage;
    [SerializeField] private double damage_mod;
    [SerializeField] private double crit_damage_mod;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel[] crit_damage_perks;
    [SerializeField] private SkillModel[] count_perks;
    [SerializeField] private SkillModel golden;
    private double damage;
    private double crit_damage;
    private int count;
    private bool has_gold;

    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");
    protected readonly StringNumber amount_tip = new StringNumber();

    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                damage *= damage_mod;
            }
        }
        crit_damage = 1;
        for (int i = 0; i < crit_damage_perks.Length; i++) {
            if (GM.data.skills.has(crit_damage_perks[i].tid)) {
                crit_damage *= crit_damage_mod;
            }
        }
        count = default_count;
        for (int i = 0; i < count_perks.Length; i++) {
            if (GM.data.skills.has(count_perks[i].tid)) {
                count ++;
            }
        }
        has_gold = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
        amount_tip.set_value(count);
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            Vector3 aim = GM.scene.aim;
            launch_meteor(aim, 0);
            // The local count is the ceiling for the volley. It grows by extra_count only with the
            // golden skill.
            int count = this.count;
            if (has_gold) {
                count += extra_count;
            }
            // i starts at the base count and is the live loop bound. A critical meteor raises it
            // by one while it is below the ceiling. For example, with a base of 3 and extra_count
            // 2, the ceiling is 5: ids 1 and 2 launch, and a crit on id 1 makes i 4, so id 3 also
            // launches. Without the golden skill, i already equals the ceiling and never grows.
            // The first meteor's crit result is ignored.
            for (int i = this.count, id = 1; id < i; id ++) {
                float scatter_x = UnityEngine.Random.Range(-scatter, scatter);
                // Vertical scatter is a quarter of the horizontal scatter.
                float scatter_y = UnityEngine.Random.Range(-scatter, scatter) / 4;
                bool success = launch_meteor(new Vector3(aim.x + scatter_x, aim.y + scatter_y), id * delay);
                if(success && i < count) {
                    i ++;
                }
            }
            return true;
        }
        return false;
    }

    public override void deactivate() {
        base.deactivate();
        meteor_prefab.clear_pool();
    }

    bool launch_meteor(Vector3 end, float extra_time) {
        // Clamps the landing height into the ground band before the start point is derived from
        // it.
        end.y = Mathf.Clamp(end.y, GM.scene.ground_min, GM.scene.ground_max);
        // The meteor starts behind and above the landing point, using a random offset and height
        // from the configured ranges.
        Vector3 start = new Vector3(end.x - UnityEngine.Random.Range(launch_offset.x, launch_offset.y), end.y + UnityEngine.Random.Range(launch_height.x, launch_height.y));
        // Pushes the start further back along the fall line in proportion to the delay. For
        // example, with start - end of (-2, 5) and a delay of 0.3, the start moves by (-0.6, 1.5).
        // The fall time grows by the same delay.
        start = start + (start - end) * extra_time;
        Damage damage = GM.get_damage(this.damage, crit_damage);
        meteor_prefab.launch(start, end, damage, fall_time + extra_time);
        return damage.critical;
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space(0.2f);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag),damage_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, amount_tag),amount_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag),cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag),uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag),equiptime_tip.str, tip);
        }
    }
}
