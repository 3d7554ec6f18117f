/*
 * Acts as a scene-persistent singleton and a static hub for the gameplay state and rules. It holds
 * shared stat modifiers, player data, component libraries and event dispatchers. Awake keeps the
 * first GM and destroys any later copies. init() must run before start_game(): it collects the
 * libraries from components on the GM object and creates a fresh PlayerSave, and start_game() then
 * loads the save into that PlayerSave through a GameSession. Gameplay code reports hits, misses,
 * kills, hero hits and level completion through the static methods. Those methods update counters
 * in data and dispatch the events. update_frame adds regen and playtime, saves on the autosave
 * timer and, in debug builds, reads the debug keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class GM : CustomBehaviour
{
    /// <summary>
    /// Backing field for the singleton. Awake sets it, or the instance getter finds the GM in the
    /// scene on first use.
    /// </summary>
    private static GM _instance;
    public static GameSession session;
    /// <summary>
    /// Multiplier applied in get_base_damage alongside the stored damage value.
    /// </summary>
    public static double full_heal_damage = 1;
    public static int mastery_index_shift = 0;
    public static float autocast_extra_time = 0;
    /// <summary>
    /// Counter rather than flag: each active AutoaimCore adds one and removes one, so autoaim stays
    /// on while any source is active.
    /// </summary>
    public static int autoaim = 0;
    public static int autocast = 0;
    public static int auto_coin = 0;
    public static bool free_perks = false;
    /// <summary>
    /// Base attack speed set through set_attack_speed. attack_speed_mod modifies it on each read.
    /// </summary>
    private static float attack_speed = 1;
    /// <summary>
    /// Once the player holds a trophy and one_shot_count reaches this value, monster_killed
    /// completes the level.
    /// </summary>
    private const int one_shots_to_finish = 3;

    /// <summary>
    /// Shared stats that skills, achievements and cheats adjust through modifiers. The constructor
    /// argument is the base value, for example 1.2 for crit_damage and 0.08 for coin_chance.
    /// </summary>
    public static readonly MutableDouble damage_modifier = new MutableDouble(1);
    public static readonly MutableDouble basic_attack = new MutableDouble(1);
    public static readonly MutableDouble attack_speed_mod = new MutableDouble(1);
    public static readonly MutableDouble achievment_damage = new MutableDouble(0);
    public static readonly MutableDouble counter_damage = new MutableDouble(0);
    public static readonly MutableDouble crit_chance = new MutableDouble(0);
    public static readonly MutableDouble crit_damage = new MutableDouble(1.2);
    public static readonly MutableDouble level_damage = new MutableDouble(0);
    public static readonly MutableDouble damage_per_kill = new MutableDouble(0);
    public static readonly MutableDouble offline_time = new MutableDouble(4);
    public static readonly MutableDouble offline_gold = new MutableDouble(1);
    public static readonly MutableDouble full_hp_damage = new MutableDouble(1);
    public static readonly MutableDouble hp_regen = new MutableDouble(0);
    public static readonly MutableDouble cdr = new MutableDouble(0);
    public static readonly MutableDouble cdr_on_crit = new MutableDouble(0);
    public static readonly MutableDouble drop_time_reduction = new MutableDouble(0);
    public static readonly MutableDouble buff_time = new MutableDouble(1);
    public static readonly MutableDouble buff_time_flat = new MutableDouble(0);
    public static readonly MutableDouble potion_quality = new MutableDouble(0);
    public static readonly MutableDouble hit_coin = new MutableDouble(0);
    public static readonly MutableDouble coin_time = new MutableDouble(0);
    public static readonly MutableDouble coin_chance = new MutableDouble(0.08);
    public static readonly MutableDouble gold_value = new MutableDouble(0);
    public static readonly MutableDouble difficulty_gold_mod = new MutableDouble(0);
    public static readonly MutableDouble coin_value = new MutableDouble(0);
    public static readonly MutableDouble chest_coin_value = new MutableDouble(0);
    public static readonly MutableDouble level_heal = new MutableDouble(0);
    public static readonly MutableDouble monster_speed = new MutableDouble(1);
    public static readonly MutableDouble damage_per_ruby = new MutableDouble(0);
    public static readonly MutableDouble damage_per_sapphire = new MutableDouble(0.005);
    public static readonly MutableDouble gold_per_topaz = new MutableDouble(0.005);
    /// <summary>
    /// Reset to 0 when a new level starts and when the hero dies.
    /// </summary>
    public static int one_shot_count = 0;  // per level
    /// <summary>
    /// Event hubs that other systems subscribe to. The Unit-typed ones pass the monster involved.
    /// </summary>
    public static readonly EventDispatcher on_level_data_change = new EventDispatcher();
    public static readonly EventDispatcher on_weapon_throw = new EventDispatcher();
    public static readonly EventDispatcher on_coin = new EventDispatcher();
    public static readonly EventDispatcher<Unit> on_weapon_hit = new EventDispatcher<Unit>();
    public static readonly EventDispatcher<Unit> on_monster_killed = new EventDispatcher<Unit>();
    public static readonly EventDispatcher<Unit> on_player_hit = new EventDispatcher<Unit>();

    /// <summary>
    /// Copied into the GameSession in start_game, which learns these skills whenever they are
    /// missing.
    /// </summary>
    [SerializeField]
    private SkillModel[] required_skills;
    /// <summary>
    /// Learned, with messages, on every new game started by GameSession.start_new_game.
    /// </summary>
    [SerializeField]
    private SkillModel[] new_game_skills;
    [SerializeField]
    private int save_version;

    public static BasicAttack current_weapon;

    /// <summary>
    /// Together with pause_time, marks that the app was paused during gameplay, so that resuming
    /// can credit offline income exactly once.
    /// </summary>
    private bool is_offline;
    private DateTime pause_time;

    /// <summary>
    /// Returns the cached instance, falling back to FindObjectOfType when Awake has not run yet.
    /// The result can be null if no GM exists.
    /// </summary>
    private static GM instance
    {
        get
        {
            return _instance ?? (_instance = FindObjectOfType<GM>());
        }
    }

    /// <summary>
    /// True while any autoaim source is active, or when the easy-autoaim skill is learned and
    /// difficulty is 0.
    /// </summary>
    public static bool autoaim_enabled
    {
        get
        {
            return autoaim > 0 || (data.skills.has(parameters.easy_autoaim.tid) && data.config.get_difficulty() == 0);
        }
    }

    /// <summary>
    /// Same rule as autoaim_enabled, using the auto_coin counter and the easy-autocoin skill.
    /// </summary>
    public static bool autocoin_enabled
    {
        get
        {
            return auto_coin > 0 || (data.skills.has(parameters.easy_autocoin.tid) && data.config.get_difficulty() == 0);
        }
    }

    public static bool autocast_enabled
    {
        get
        {
            return autocast > 0;
        }
    }

    /// <summary>
    /// Truncates the stored double level to an int.
    /// </summary>
    public static int current_level
    {
        get
        {
            return (int)data.level.get_value();
        }
    }

    #region core components

    /// <summary>
    /// Every property in this region is null until init() or setup_scene() assigns it.
    /// </summary>
    public static GameModels models { get; private set; }

    public static PetLib pets { get; private set; }

    /// <summary>
    /// Replaced by a new PlayerSave in init(); GameSession later overwrites its fields from the
    /// save JSON.
    /// </summary>
    public static PlayerSave data;

    public static MonsterLib monsters { get; private set; }

    public static ModelFilter model_filter { get; private set; }

    public static SoundCollection sounds { get; private set; }

    public static GameplayScene scene { get; private set; }

    public static ParticlePool particles { get; private set; }

    public static Drop drop { get; private set; }

    public static MaterialController materials { get; private set; }

    public static LevelMap level_data { get; private set; }

    public static GameParams parameters { get; private set; }

    #endregion

    /// <summary>
    /// Serialized save version read from the singleton instance.
    /// </summary>
    public static int ver
    {
        get
        {
            return instance.save_version;
        }
    }

    /// <summary>
    /// Converts the cursor to world space and flattens z to 0 so it lies on the gameplay plane.
    /// </summary>
    public static Vector3 mouse_position
    {
        get
        {
            var pos = MainCamera.self.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0;
            return pos;
        }
    }

    /// <summary>
    /// Scales base damage by dmg, then rolls a crit with one Random.value draw against crit_chance.
    /// For example, base 100 with dmg 2 gives 200. If the roll is below crit_chance, that becomes
    /// 200 × 1.2 (crit_damage) × cdmg 1 = 240. stun_time is passed through unchanged.
    /// </summary>
    public static Damage get_damage(double dmg, double cdmg = 1, float stun_time = 0)
    {
        var res_damge = get_base_damage() * dmg;
        bool critical = UnityEngine.Random.value < crit_chance.value;
        if (critical)
        {
            res_damge *= crit_damage.value * cdmg;
        }
        return new Damage()
        {
            value = res_damge,
            critical = critical,
            stun_time = stun_time
        };
    }

    /// <summary>
    /// Multiplies stored damage by a chain of (1 + bonus × count) factors. For example, 10
    /// sapphires at 0.005 each give ×1.05. The inventory perk multiplier applies only while 40 or
    /// fewer equipment items are held. full_hp_damage applies only while hp is full.
    /// </summary>
    public static double get_base_damage()
    {
        double res_damge = data.damage.get_value() * full_heal_damage * (1 + level_damage.value * data.mastery_level.get_value())
           * (1 + achievment_damage.value * data.achievements.count) * (1 + data.kills.get_value() * damage_per_kill.value)
           * (1 + data.inventory.rubies_cuont * damage_per_ruby.value) * (1 + data.inventory.sapphire_count * damage_per_sapphire.value);
        if (data.skills.has(parameters.inventory_damage_perk.tid) && data.inventory.equipment_count <= 40)
        {
            res_damge *= parameters.inventory_damage_value;
        }
        if (data.hp.is_full)
        {
            res_damge *= full_hp_damage.value;
        }
        return res_damge;
    }

    /// <summary>
    /// Adds the pet bonus to basic_attack.value rather than multiplying.
    /// </summary>
    public static double get_basic_attack_damage()
    {
        return basic_attack.value + Pet.basic_attack_bonus;
    }

    public static double get_attack_speed()
    {
        return attack_speed_mod.modify(attack_speed);
    }

    public static void set_attack_speed(float speed)
    {
        attack_speed = speed;
    }

    /// <summary>
    /// Adds the gold value, counts one more coin and notifies on_coin listeners.
    /// </summary>
    public static void pickup_coin(double value)
    {
        data.gold.change_value(value);
        data.coins.change_value(1);
        on_coin.dispatch();
    }

    /// <summary>
    /// Applies damage before playing effects and updating counters, so on_weapon_hit listeners see
    /// the unit after the hit. A critical hit also cuts all ability cooldowns by cdr_on_crit,
    /// passing false as the second argument.
    /// </summary>
    public static void weapon_hit(Vector3 point, Damage damage, Unit unit)
    {
        var hp = unit.normalized_hp;
        unit.take_damage(damage);
        particles.play_hit(point, damage.critical);
        sounds.play_hit(damage.critical);

        data.hits.change_value(1);
        data.consecutive_hits.change_value(1);

        on_weapon_hit.dispatch(unit);

        if (damage.critical && cdr_on_crit.value > 0)
        {
            data.abilities.reduce_cooldown_all((float)cdr_on_crit.value, false);
        }
    }

    /// <summary>
    /// A miss breaks the consecutive-hit streak that weapon_hit builds.
    /// </summary>
    public static void weapon_miss()
    {
        data.consecutive_hits.set_value(0);
    }

    /// <summary>
    /// Sends the analytics event only when the current level equals the highest level reached.
    /// Either way, it moves on to the next level.
    /// </summary>
    public static void finish_level()
    {
        if (data.level.get_value() == data.level.get_max())
        {
            var custom_event = new Dictionary<string, object>
            {
                {"resets", data.resets},
                {"maxtery_count", data.masteries.count},
                {"max_mastery", data.masteries.count > 0 ? data.masteries.get_by_index(data.masteries.count - 1).get_level() : 0},
                {"rubies", data.inventory.rubies_cuont},
                {"user", data.inventory.rubies_cuont},
            };
            AnalyticsEvent.LevelComplete(current_level, custom_event);
        }

        start_next_level();
    }

    /// <summary>
    /// Runs in this order: optional difficulty reset, heal by the level_heal fraction, level +1,
    /// level-up window and sound, data-change event, save. It resets one_shot_count last.
    /// </summary>
    public static void start_next_level()
    {
        if (data.config.reset_difficulty_on_level())
        {
            data.config.reset_difficulty();
        }
        // level_heal is a normalized amount passed to heal_normalized; 0 or less skips healing.
        var heal = level_heal.value;
        if (heal > 0)
        {
            data.hp.heal_normalized((float)heal);
        }
        data.level.change_value(1);
        scene.gui.level_up_window.show();
        sounds.play_level_up();

        on_level_data_change.dispatch();
        session.save();
        one_shot_count = 0;
    }

    public static void respawn_player()
    {
    }

    /// <summary>
    /// Combines the shared monster_speed stat with the difficulty config's speed factor.
    /// </summary>
    public static float get_monster_speed_mod()
    {
        return (float)monster_speed.value * data.config.get_monster_speed();
    }

    /// <summary>
    /// Clamps levels below 1 up to 1, then resets the spawner so the new level's monsters spawn.
    /// </summary>
    public static void change_level(double level)
    {
        if (level < 1) level = 1;
        data.level.set_value(level);
        scene.spawner.reset();
        on_level_data_change.dispatch();
    }

    /// <summary>
    /// Awards gold at the current coin value and shows it at the monster's position. Bosses always
    /// drop and are recorded by level; other monsters drop only when HasDrop() is true. Kill
    /// counters are then updated and listeners notified. The level can end early here through the
    /// trophy one-shot rule.
    /// </summary>
    public static void monster_killed(Monster monster)
    {
        var point = monster.position;
        double gold_value = Numbers.coin_value();
        data.gold.change_value(gold_value);
        UI.text.show_gold(point, gold_value);

        // drop
        if (monster.monster_is_boss)
        {
            data.register_killed_boss(current_level);
            drop.boss_drop(point);
        }
        else if (monster.HasDrop())
        {
            drop.monster_drop(point);
        }

        data.kills.change_value(1);
        data.consecutive_kills.change_value(1);

        on_monster_killed.dispatch(monster);
        monster.info.regiter_kill();
        if (data.inventory.has_trophy && one_shot_count >= one_shots_to_finish)
        {
            scene.spawner.on_level_complete();
        }
    }

    /// <summary>
    /// Counter damage hits the attacker first, but only when it is positive and the unit is
    /// interactable. Hero damage is at least 1. Death handling runs when normalized hp reaches 0
    /// and scene.wolf.is_dead is false; on_player_hit is dispatched on every hit, fatal or not.
    /// </summary>
    public static void hit_hero(Unit monster, float dmg)
    {
        sounds.play_hero_hit();

        if (counter_damage.value > 0 && Unit.is_interactable(monster))
        {
            monster.take_damage(get_damage(counter_damage.value));
        }
        data.hp.take_damage(Mathf.Max(1, dmg));
        if (data.hp.normalized <= 0 && !scene.wolf.is_dead)
        {
            if (data.config.reset_difficulty_on_death())
            {
                data.config.reset_difficulty();
            }
            data.consecutive_hits.set_value(0);
            data.consecutive_kills.set_value(0);

            data.deaths.change_value(1);

            scene.gui.show_death_window();
            one_shot_count = 0;
        }
        on_player_hit.dispatch(monster);
    }

    public static void add_item(ConsumableModel item, int count = 1)
    {
        data.inventory.add(item, count);
        scene.gui.show_message(MessageQueue.Type.item_added, item.tid);
    }

    /// <summary>
    /// Equipment also raises the items_collected counter, which consumables do not.
    /// </summary>
    public static void add_item(Equipment item)
    {
        data.inventory.add(item);
        data.items_collected.change_value(1);
        scene.gui.show_message(MessageQueue.Type.equipment_added, item.model.tid);
    }

    /// <summary>
    /// Damage is recalculated after apply() so that the new achievement count and any changed stats
    /// feed into get_base_damage.
    /// </summary>
    public static void unlock_achievment(AchievmentModel model)
    {
        data.achievements.add(new Achievment(model));
        model.apply();
        data.recalculate_damage();
        scene.gui.show_message(MessageQueue.Type.achievment, model.tid);
    }

    /// <summary>
    /// Applies the skill's effects and recalculates damage. An ability or mastery attached to the
    /// skill shows its own message in place of the skill message. scene may be null outside
    /// gameplay, so messages are skipped then. reassemble() runs last, after any new ability is
    /// added.
    /// </summary>
    public static void learn_skill(SkillModel model, bool show_message = true)
    {
        var target_skill = new Skill(model);
        data.skills.add(target_skill);
        target_skill.apply();
        data.recalculate_damage();

        if (model.has_ability)
        {
            learn_ability(model.get_ability(), show_message);
            show_message = false;
        }

        if (model.has_mastery)
        {
            learn_mastery(model.get_mastery(), show_message);
            show_message = false;
        }

        if (show_message && scene != null)
        {
            scene.gui.show_message(MessageQueue.Type.skill_learned, model.tid);
        }
        data.abilities.reassemble();
    }

    /// <summary>
    /// Returns false and changes nothing when gold is short. Otherwise the mastery levels up first
    /// and the cost is then deducted.
    /// </summary>
    public static bool level_up_mastery(int index)
    {
        var cost = data.masteries.get_by_index(index).get_cost();
        if (cost <= data.gold.get_value())
        {
            data.masteries.level_up_mastery(index);
            data.recalculate_damage();
            data.gold.change_value(-cost);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing once the mastery cap is reached. A new mastery's index is the current count, so
    /// masteries are numbered in the order they are learned.
    /// </summary>
    public static void learn_mastery(PotentialModel model, bool show_message = true)
    {
        if (data.masteries.count >= MasterySave.max_mastery_count)
        {
            return;
        }
        var target = new Potential(model, data.masteries.count);
        data.masteries.add(target);

        if (show_message && scene != null)
        {
            scene.gui.show_message(MessageQueue.Type.mastery, model.tid);
        }

        data.inventory.restore();
        model_filter.sort_skills();
        data.recalculate_damage();
    }

    public static void learn_ability(AbilityModel model, bool show_message = true)
    {
        data.abilities.add(new Ability(model));
        if (show_message && scene != null)
        {
            scene.gui.show_message(MessageQueue.Type.ability, model.tid);
        }
        model_filter.sort_skills();
    }

    public static void setup_scene(GameplayScene scene, LevelMap level_map)
    {
        GM.scene = scene;
        level_data = level_map;
    }

    /// <summary>
    /// Expects init() to have created data and model_filter. load() eventually applies the save
    /// through GameSession.start.
    /// </summary>
    public static void start_game()
    {
        session = new GameSession(data, Services.save_api);
        session.required_skills = instance.required_skills;
        session.new_game_skills = instance.new_game_skills;
        session.load();
    }

    /// <summary>
    /// Reads every library from components on the GM object, so they must sit on the same
    /// GameObject. pets and drop are initialised right away. data is created before
    /// model_filter.rebuild().
    /// </summary>
    public static void init()
    {
        pets = instance.GetComponent<PetLib>();
        pets.init();
        monsters = instance.GetComponent<MonsterLib>();
        sounds = instance.GetComponent<SoundCollection>();
        particles = instance.GetComponent<ParticlePool>();
        materials = instance.GetComponent<MaterialController>(); ;
        parameters = instance.GetComponent<GameParams>();
        drop = instance.GetComponent<Drop>();
        drop.init();

        models = new GameModels();
        data = new PlayerSave();
        model_filter = instance.GetComponent<ModelFilter>();
        model_filter.rebuild();
    }

    /// <summary>
    /// Keeps the first GM alive across scene loads and destroys duplicates. If startup has not
    /// finished and this is not the startup scene, the startup scene is loaded.
    /// </summary>
    protected override void Awake()
    {
        if (_instance == null)
        {
            base.Awake();
            _instance = this;
            DontDestroyOnLoad(gameObject);
            if (!Startup.init_complete && !Scenes.is_startup)
            {
                Scenes.load_startup();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Does nothing until start_game creates a session. hp_regen is per second, scaled by frame
    /// delta. Autosave runs only in the gameplay scene. Holding Ctrl+0 and pressing 9 clears
    /// PlayerPrefs in any build.
    /// </summary>
    public override void update_frame()
    {
        if (session == null)
        {
            return;
        }
        if (hp_regen.value > 0)
        {
            data.hp.heal((float)hp_regen.value * timeline.delta_time);
        }
        data.playtime.change_value(timeline.delta_time);
        if (session.need_autosave && Scenes.is_gameplay)
        {
            session.save();
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKey(KeyCode.Alpha0) && Input.GetKeyDown(KeyCode.Alpha9))
            {
                PlayerPrefs.DeleteAll();
                Debug.Log("prefs cleared");
            }
        }
        if (Debug.isDebugBuild)
        {
            cheat_input();
        }
    }

    /// <summary>
    /// Records the pause time when paused during gameplay. On resume it computes offline income
    /// from that time, clears the flag and shows the offline window.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (data != null && Scenes.is_gameplay)
        {
            if (paused)
            {
                pause_time = DateTime.Now;
                is_offline = true;
            }
            else if (is_offline)
            {
                data.calculate_offline_income(pause_time);
                is_offline = false;
                scene.gui.offline_window.show();
            }
        }
    }

    public void cheat_gold()
    {
        data.gold.change_value(Numbers.coin_value() * 5e130);
    }

    /// <summary>
    /// Toggles time scale between 1 and 20.
    /// </summary>
    public void cheat_time()
    {
        Time.timeScale = Time.timeScale > 1 ? 1 : 20;
    }

    /// <summary>
    /// Debug shortcuts run only while Ctrl is held. The keypad shortcuts for the Bot component work
    /// without Ctrl.
    /// </summary>
    private void cheat_input()
    {
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                session.save();
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                session.load();
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                drop.chest(new Vector3());
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                data.abilities.reduce_cooldown_all(9999999, true);
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                finish_level();
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                data.inventory.add(models.get_model("bat_egg") as ConsumableModel, 1);
                data.inventory.add(models.get_model("chicken_egg") as ConsumableModel, 1);
                data.inventory.add(models.get_model("dragon_egg") as ConsumableModel, 1);
                data.pets.unlock(0);
                data.pets.unlock(1);
                data.pets.unlock(2);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                drop.emerald(new Vector3(0, 0, 0), 2);
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                data.hp.heal_normalized(1);
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                drop.consumable(drop.raw_ruby_prefab, new Vector3(), 75, 3);
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                data.kills.change_value(100000);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                session.soft_reset();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                cheat_gold();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                cheat_time();
            }
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                session.start_new_game();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                drop.bag(scene.aim);
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                var bot = GetComponent<Bot>();
                bot.enabled = !bot.enabled;
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                data.inventory.add(data.inventory.emerald, 999);
                data.pets.add_xp(10000);
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Adds a 0.5 multiplicative modifier to damage_modifier, then recalculates so the
                // change takes effect.
                damage_modifier.add_multiplicative_mod(new MutableDouble.Modifier(0.5));
                data.recalculate_damage();
            }
        }
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            GetComponent<Bot>().add_gold();
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            GetComponent<Bot>().add_rubies();
        }
    }
}
