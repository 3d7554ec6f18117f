/*
 * Automated player for balance runs. While enabled it sets the time scale, turns on autoaim and
 * free perks, disables saving and forces level repeat. Each frame it buys skills, levels
 * masteries, re-equips items, collects drops, fires abilities and advances levels, each on its own
 * cooldown. Mastery levelling picks the best damage per cost. Per-level times and kill counts
 * collect in the serialized progress list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bot : CustomBehaviour {
    [SerializeField] bool auto_buy = true;
    [SerializeField] float time_scale;
    [SerializeField] float skill_priority_ratio;
    [SerializeField] int ruby_count;
    [SerializeField] ConsumableModel ruby = default;
    /// <summary>
    /// Damage-to-hp threshold that the working ratio resets to at the start of each level.
    /// </summary>
    float default_damage_ratio = 0.3f;
    Cooldown skill_purchase_cd, level_complete_cd, drop_use_cd, item_update_cd;
    [SerializeField] List<BotPorgressData> progress;
    [SerializeField] BotPorgressData level_progress;
    [SerializeField] List<SkillModel> abilities_to_learn, masteries_to_learn;

    /// <summary>
    /// Set by purchase_skill when the first offered skill is nearly affordable, so this frame skips
    /// mastery levelling and saves gold; it is cleared at the start of every frame.
    /// </summary>
    [NonSerialized] bool block_mastery_leveilng;
    /// <summary>
    /// Guards OnEnable and OnDisable so the global changes are applied and reverted once per
    /// activation.
    /// </summary>
    [NonSerialized] bool is_active;
    [SerializeField] AbilityModel[] abilities;

    /// <summary>
    /// Items reported through DropableItem.on_item_dropped; an entry is removed once it is null or
    /// no longer interactable after use.
    /// </summary>
    List<DropableItem> drop;
    [NonSerialized] double total_time;
    [NonSerialized] double last_level_time, last_kills;
    /// <summary>
    /// Required ratio of base damage to monster hp before advancing. It rises by 0.1 each time hero
    /// hp hits zero and resets when a new level starts.
    /// </summary>
    [NonSerialized] float succes_damage_ratio;

    protected override void Awake() {
        base.Awake();
        skill_purchase_cd = new Cooldown(0.3f, Core.Layer.main);
        level_complete_cd = new Cooldown(2, Core.Layer.main);
        drop_use_cd = new Cooldown(0.2f, Core.Layer.main);
        item_update_cd = new Cooldown(60, Core.Layer.main);
        drop = new List<DropableItem>();
        DropableItem.on_item_dropped.add(on_item_dropped);
    }
    private void Start() {
        progress = new List<BotPorgressData>();
        level_progress = new BotPorgressData();
        level_progress.level = GM.current_level;
        succes_damage_ratio = default_damage_ratio;
    }
    protected override void OnDestroy() {
        base.OnDestroy();
        DropableItem.on_item_dropped.remove(on_item_dropped);
    }

    void on_item_dropped(DropableItem item) {
        drop.Add(item);
    }

    void on_hp_change(float norm_hp) {
        if (norm_hp == 0) {
            succes_damage_ratio += 0.1f;
        }
    }

    public override void update_frame() {
        if (!enabled || !Scenes.is_gameplay) { return; }

        block_mastery_leveilng = false;

        if (item_update_cd.trigger_check()) {
            update_items();
        }

        if (auto_buy && skill_purchase_cd.trigger_check()) {
            purchase_skill();
            if (!block_mastery_leveilng) {
                level_up_mastery();
            }
        }

        // Advances only when the spawner reports the level complete and base damage divided by the
        // current level's monster hp exceeds the ratio: with ratio 0.3, damage must exceed 30% of
        // that hp.
        if (level_complete_cd.trigger_check() && GM.scene.spawner.level_complete && GM.get_base_damage() / Numbers.monster_hp(GM.data.level.get_value()) > succes_damage_ratio) {
            GM.start_next_level();
        }

        if (drop_use_cd.trigger_check()) {
            // Walking backwards keeps indices valid across RemoveAt. Null entries and items that
            // stop being interactable after interact are dropped; items still interactable are
            // retried on the next pass.
            for (int i = drop.Count - 1; i > -1; i--) {
                if (drop[i] != null) {
                    if (drop[i].interactable) {
                        drop[i].interact();
                        if (!drop[i].interactable) {
                            drop.RemoveAt(i);
                        }
                    }
                }
                else {
                    drop.RemoveAt(i);
                }
            }
        }

        use_abilities();

        udpate_progress();
    }

    /// <summary>
    /// For each active slot, the configured ability is selected when the player owns it and the
    /// slot is empty or holds a different ability that is ready. Whatever is then active is used if
    /// its cooldown is ready. Slots past the abilities array only fire what is already active.
    /// </summary>
    void use_abilities() {
        for (int i = 0; i < GM.data.abilities.current_count; i++) {
            var slot_ability = i < abilities.Length ? abilities[i] : null;
            var enabled = GM.data.abilities.get_active(i);
            if (slot_ability != null && GM.data.abilities.has(slot_ability.tid)) {
                if (enabled == null || ((enabled.model.tid != slot_ability.tid) && enabled.cooldown.is_ready)) {
                    GM.data.abilities.select_ability(slot_ability.tid, i);
                }
                enabled = GM.data.abilities.get_active(i);
            }

            if (enabled != null && enabled.cooldown.is_ready) {
                enabled.use();
            }
        }
    }

    /// <summary>
    /// Picks the mastery with the most damage per unit of cost. For example, +50 damage for 100
    /// (0.5) beats +80 for 200 (0.4). The first mastery is the starting choice, and ties keep the
    /// earlier one.
    /// </summary>
    private void level_up_mastery() {
        Potential to_up = null;
        double eff = 0;
        for (int i = 0; i < GM.data.masteries.count; i++) {
            var mastery = GM.data.masteries.get_by_index(i);
            var e = (mastery.get_damage_per_level() / mastery.get_cost());
            if (to_up == null || e > eff) {
                eff = e;
                to_up = mastery;
            }
        }
        if (to_up != null) {
            GM.level_up_mastery(to_up.get_index());
        }
    }
    /// <summary>
    /// Checks whether the queue head is among the offered skills. If it is offered and affordable,
    /// it is bought and removed. If it is not offered, it moves to the back so the next call tries
    /// another entry. If it is offered but too expensive, the queue stays unchanged. Returns true
    /// only when a purchase happened.
    /// </summary>
    bool purcahse_mastery() {
        bool action = false;
        if (masteries_to_learn.Count > 0) {
            var skill = masteries_to_learn[0];
            bool has = false;
            for (int i = 0; i < GM.model_filter.skills.Count && !has; i++) {
                if (GM.model_filter.skills[i].tid == skill.tid) {
                    has = true;

                    if (skill.get_cost() <= GM.data.gold.get_value()) {
                        masteries_to_learn.RemoveAt(0);
                        learn_skill(skill);
                        action = true;
                    }
                }
            }
            if (!has) {
                masteries_to_learn.RemoveAt(0);
                masteries_to_learn.Add(skill);
            }
        }

        return action;
    }

    /// <summary>
    /// Same queue rotation as purcahse_mastery, applied to abilities_to_learn.
    /// </summary>
    bool purcahse_ability() {
        bool action = false;
        if (abilities_to_learn.Count > 0) {
            var skill = abilities_to_learn[0];
            bool has = false;
            for (int i = 0; i < GM.model_filter.skills.Count && !has; i++) {
                if (GM.model_filter.skills[i].tid == skill.tid) {
                    has = true;

                    if (skill.get_cost() <= GM.data.gold.get_value()) {
                        abilities_to_learn.RemoveAt(0);
                        learn_skill(skill);
                        action = true;
                    }
                }
            }
            if (!has) {
                abilities_to_learn.RemoveAt(0);
                abilities_to_learn.Add(skill);
            }
        }

        return action;
    }

    /// <summary>
    /// Only the first offered skill decides the path: mastery skills use the mastery queue, and
    /// special-cost abilities use the ability queue. If no queued purchase happened, the offered
    /// skill is bought when gold strictly exceeds its cost. Otherwise, gold above cost ×
    /// skill_priority_ratio blocks mastery levelling this frame: cost 1000, ratio 0.8 and gold 900
    /// block it.
    /// </summary>
    private void purchase_skill() {
        if (GM.model_filter.skills.Count > 0) {
            bool action = false;
            var skill = GM.model_filter.skills[0];
            if (skill.has_mastery) {
                action = purcahse_mastery();
            }
            else if (skill.has_ability && skill.get_ability().is_special_cost()) {
                action = purcahse_ability();
            }

            if (!action) {
                if (skill.get_cost() < GM.data.gold.get_value()) {
                    learn_skill(skill);
                }
                else {
                    if (skill.get_cost() * skill_priority_ratio < GM.data.gold.get_value()) {
                        block_mastery_leveilng = true;
                    }
                }
            }
        }
    }

    void learn_skill(SkillModel skill) {
        GM.data.gold.change_value(-skill.get_cost());
        GM.learn_skill(skill, true);
    }

    /// <summary>
    /// Each global change here is undone in OnDisable, and the hp listener feeds on_hp_change.
    /// </summary>
    private void OnEnable() {
        if (!is_active) {
            Time.timeScale = time_scale;
            is_active = true;
            GM.autoaim++;
            GameSession.save_enabled = false;
            GM.data.config.repeat_level = true;
            GM.data.hp.on_change.add(on_hp_change);
            GM.free_perks = true;
        }
    }

    private void OnDisable() {
        if (is_active) {
            Time.timeScale = 1;
            is_active = false;
            GM.autoaim--;
            GameSession.save_enabled = true;
            GM.free_perks = false;
            GM.data.hp.on_change.remove(on_hp_change);
        }
    }

    /// <summary>
    /// Clears the four slots, re-equips the highest-damage free weapon, neck and two ring items,
    /// then sells everything still unslotted. Iterating from the end keeps the remaining indices
    /// valid if selling removes items.
    /// </summary>
    void update_items() {
        for (int i = 0; i < 4; i++) {
            GM.data.inventory.clear_slot(i);
        }

        equip_item(0, EquipmentModel.SlotType.weapon);
        equip_item(1, EquipmentModel.SlotType.neck);
        equip_item(2, EquipmentModel.SlotType.ring);
        equip_item(3, EquipmentModel.SlotType.ring);

        for (int i = GM.data.inventory.equipment_count - 1; i >= 0; i--) {
            var equip = GM.data.inventory.get_equipment(i);
            if (equip.slot < 0) {
                GM.data.inventory.sell_equipment(equip);
            }
        }
    }

    /// <summary>
    /// Considers only unslotted items (slot &lt; 0) of the given type. The first match is taken,
    /// and a later one replaces it only with a strictly higher damage mod, so ties keep the
    /// earliest.
    /// </summary>
    void equip_item(int slot, EquipmentModel.SlotType slot_type) {
        Equipment item = null;
        var dmg = 0.0;
        for (int i = 0; i < GM.data.inventory.equipment_count; i++) {
            var equip = GM.data.inventory.get_equipment(i);
            if (equip.slot < 0 && equip.model.get_slot() == slot_type) {
                if (item != null) {
                    if (equip.get_mod_value("damage") > dmg) {
                        item = equip;
                        dmg = equip.get_mod_value("damage");
                    }
                }
                else {
                    item = equip;
                    dmg = equip.get_mod_value("damage");
                }
            }
        }
        if (item != null) {
            GM.data.inventory.insert_slot(slot, item);
        }
    }

    /// <summary>
    /// Accumulates timeline time every frame. When GM.current_level passes the tracked level, the
    /// finished record gets its summary string and joins progress. The time and kill baselines then
    /// move to now, and the damage threshold resets.
    /// </summary>
    void udpate_progress() {
        total_time += timeline.delta_time;
        level_progress.total_time = Numbers.convert_time_units(total_time);
        level_progress.level_time = Numbers.convert_time_units(total_time - last_level_time);
        level_progress.monsters_killled = GM.data.kills.get_value() - last_kills;
        if (GM.current_level > level_progress.level) {
            level_progress.level_str = level_progress.level + "| lt " + level_progress.level_time + "| tt " + level_progress.total_time;
            progress.Add(level_progress);

            last_level_time = total_time;
            last_kills = GM.data.kills.get_value();

            level_progress = new BotPorgressData();
            level_progress.level = GM.current_level;
            succes_damage_ratio = default_damage_ratio;
        }
    }

    /// <summary>
    /// Grants 1000 times the current coin value.
    /// </summary>
    public void add_gold() {
        GM.data.gold.change_value(Numbers.coin_value() * 1000);
    }

    public void add_rubies() {
        GM.data.inventory.add(ruby, ruby_count);
    }

    /// <summary>
    /// Record of one level for the inspector list, with times formatted by
    /// Numbers.convert_time_units and kills counted since the level began.
    /// </summary>
    [System.Serializable]
    public class BotPorgressData {
        public string level_str;
        public int level;
        public string total_time;
        public string level_time;
        public double monsters_killled;
        public Vector2Int mastery;
    }

}
