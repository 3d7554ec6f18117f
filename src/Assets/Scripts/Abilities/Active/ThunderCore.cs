/*
 * Strikes random monsters on a repeating timer. strike_time counts down with the timeline, and
 * each time it is ready, auto_strike restarts it and queues hit_count strikes. update_frame then
 * tries the queued strikes against randomly picked live monsters inside the scene bounds. Critical
 * strikes shorten the running timer by the crit_reduction gained from perks. The optional
 * ultimate, started by use, raises hit_count to ult_hit_count until the controller's duration
 * ends. init must run before reassemble, which writes into strike_time.
 */
using UnityEngine;

public class ThunderCore : AbilityCore {
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");
    protected readonly StringNumber period_tip = new StringNumber("{0}s");

    [SerializeField] AudioSet strike_snd;
    [SerializeField] PoolableParticles lightning;
    [SerializeField] float default_strike_time;
    [SerializeField] float default_damage;
    [SerializeField] float crit_damage_mod;
    [SerializeField] float damage_mod;
    [SerializeField] float cd_per_crit;
    [SerializeField] int ult_hit_count;
    [SerializeField] SkillModel[] crit_cd_perks;
    [SerializeField] SkillModel[] crit_damage_perks;
    [SerializeField] SkillModel[] damage_perks;
    [SerializeField] SkillModel golden_perk;

    [System.NonSerialized] int hit_count;
    [System.NonSerialized] bool ult_active;
    [System.NonSerialized] bool has_ult;
    [System.NonSerialized] double crit_damage;
    [System.NonSerialized] double damage;
    /// <summary>
    /// Strikes queued but not yet landed; kept across frames until at least one lands.
    /// </summary>
    [System.NonSerialized] int strikes_to_do;
    /// <summary>
    /// Seconds removed from the strike timer per critical strike: cd_per_crit times the number of
    /// learned crit cooldown perks.
    /// </summary>
    [System.NonSerialized] float crit_reduction;
    [System.NonSerialized] ManualCooldown strike_time;

    public override void init(Ability controller) {
        base.init(controller);
        strike_time = new ManualCooldown();
        hit_count = 1;
    }

    public override void reassemble() {
        base.reassemble();
        strike_time.time = default_strike_time;
        damage = default_damage;
        int i;
        for (i = 0; i < damage_perks.Length; i++) {
            if (GM.data.skills.has(damage_perks[i].tid)) damage *= damage_mod;
        }
        crit_damage = 1;
        for (i = 0; i < crit_damage_perks.Length; i++) {
            if (GM.data.skills.has(crit_damage_perks[i].tid)) crit_damage *= crit_damage_mod;
        }
        crit_reduction = 0;
        for (i = 0; i < crit_cd_perks.Length; i++) {
            if (GM.data.skills.has(crit_cd_perks[i].tid)) crit_reduction += cd_per_crit;
        }
        has_ult = GM.data.skills.has(golden_perk.tid);
        // Strikes run without the golden skill; only the ultimate needs it.
        usable = has_ult;
        duration_tip.set_value(controller.duration.time);
        cooldown_tip.set_value(controller.cooldown.time);
        // The period tip shows the base time, without crit reductions.
        period_tip.set_value(default_strike_time);
        damage_tip.set_value(damage);
    }

    public override bool use() {
        if (controller.cooldown.is_ready && has_ult) {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            hit_count = ult_hit_count;
            ult_active = true;
        }
        // Returns false in every case, including when the ultimate starts.
        return false;
    }

    public override void update_frame() {
        base.update_frame();
        if (ult_active && controller.duration.is_ready) {
            hit_count = 1;
            ult_active = false;
        }
        strike_time.update(controller.timeline.delta_time);
        if (strike_time.is_ready) auto_strike();
        if (strikes_to_do > 0) {
            int strikes = 0;
            // Each attempt picks its own random monster, so several strikes may hit the same
            // target and some may find none.
            for (int i = 0; i < strikes_to_do; i++) if (strike()) strikes++;
            if (strikes > 0) {
                GM.sounds.play(strike_snd);
                // Once any strike lands, the whole queue is cleared, failed attempts included: a
                // queue of 3 with one landing clears all 3. If none lands, the queue waits for the
                // next frame and keeps growing with each timer tick.
                strikes_to_do = 0;
            }
        }
    }

    void auto_strike() {
        // The restart is immediate, so the next period counts from this tick.
        strike_time.start(0);
        // Adds rather than assigns, so strikes from ticks where no monster was available are not
        // lost.
        strikes_to_do += hit_count;
    }

    bool strike() {
        Unit monster = GM.scene.spawner.random_monster();
        if (monster != null && !monster.is_dead && monster.in_scene_bounds) {
            Damage d = GM.get_damage(damage, crit_damage);
            if (d.critical) strike_time.reduce(crit_reduction);
            monster.take_damage(d);
            lightning.play_at(monster.position, 0);
            return true;
        }
        return false;
    }

    public override void deactivate() {
        base.deactivate();
        lightning.clear_pool();
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, period_tag), period_tip.str, tip);
        add_tip_stat(LocalController.get_string(abilities_tab, damage_tag), damage_tip.str, tip);
        if (has_ult) add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            if (has_ult) {
                add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
                add_tip_stat(LocalController.get_string(abilities_tab, activetime_tag), activetime_tip.str, tip);
            }
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
