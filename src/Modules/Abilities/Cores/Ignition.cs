/*
 * Places burning patches at the aim point and keeps at most count of them alive. reassemble sets
 * the patch limit, which starts at 2 plus one per owned perk, along with damage and radius.
 * throw_projectile fades the oldest patches to make room before placing a new one. The flames list
 * records placement order, oldest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ignition : ProjectileCore
{
    [SerializeField] private IgnitionFire fire;
    [SerializeField] private float time_mod;
    [SerializeField] private float damage_mod;
    [SerializeField] private float size_mod;
    [SerializeField] private float default_size = 1;
    [SerializeField] private SkillModel[] count_perks;
    [SerializeField] private SkillModel[] damage_perks;
    [SerializeField] private SkillModel[] size_perks;
    [SerializeField] private SkillModel golden;
    [NonSerialized] private float size;
    [NonSerialized] private int count;
    [NonSerialized] private bool has_gold;
    /// <summary>
    /// Live patches in placement order. deactivate empties it together with the pool.
    /// </summary>
    [NonSerialized] private List<IgnitionFire> flames = new List<IgnitionFire>();

    protected readonly StringNumber amount_tip = new StringNumber();

    public override void reassemble() {
        base.reassemble();
        // Base limit of two patches, plus one for each owned count perk.
        count = 2;
        for (int i = 0; i < count_perks.Length; i++) {
            if (GM.data.skills.has(count_perks[i].tid)) {
                count ++;
            }
        }
        damage = default_damage;
        for (int i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) {
                damage *= damage_mod;
            }
        }
        size = default_size;
        for (int i = 0; i < size_perks.Length; i++) {
            if (GM.data.skills.has(size_perks[i].tid)) {
                size += size_mod;
            }
        }
        has_gold = GM.data.skills.has(golden.tid);
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        damage_tip.set_value(damage);
        amount_tip.set_value(count);
    }

    public override void deactivate() {
        flames.Clear();
        fire.clear_pool();
    }

    protected override void throw_projectile() {
        // Walks from index Count - count down to 0, removing Count - count + 1 of the oldest
        // entries so that the new patch brings the total back to count. For example, with count 2
        // and 2 live patches, only index 0 is removed. With 1 live patch the loop starts at -1 and
        // removes nothing. Going downward keeps the remaining indices valid while removing.
        for (int i = flames.Count - count; i > -1; i--) {
            flames[i].fade();
            flames.RemoveAt(i);
        }
        // The golden flag is passed through to each patch.
        IgnitionFire flame = fire.place(GM.scene.aim, damage, size, has_gold);
        flames.Add(flame);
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
