/*
 * Aggregates the whole player save: stat counters as DoubleParameters and one sub-save per system.
 * Most of them are listed in all_params, so soft_reset and hard_reset can fan out to them.
 * all_params is rebuilt in the constructor and again in restore_data. restore_data restores each
 * sub-save, recomputes damage and, when a save time exists, works out offline loot. sign stamps
 * the version and an invariant-culture time, which restore_data later parses and subtracts from
 * now.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


[Serializable]
public class PlayerSave
{
    /// <summary>
    /// Base for the offline item rolls; drawn again on each soft reset.
    /// </summary>
    public int seed;
    public double resets;
    public int scene;
    public int tutorial_index;
    /// <summary>
    /// Accumulative: get_total sums the max of every run across soft resets.
    /// </summary>
    public DoubleParameter hits, kills, bosses, coins, chests, items_collected, 
        playtime, deaths, mastery_level;
    /// <summary>
    /// These, like mastery_level, damage and level, are non-accumulative, so get_total reports the
    /// highest max reached in any run.
    /// </summary>
    public DoubleParameter consecutive_hits, consecutive_kills;
    public DoubleParameter damage, level;
    public GoldSave gold;
    public HPSave hp;
    public BuffData buffs;
    public SkillSave skills;
    public MasterySave masteries;
    public InventorySave inventory;
    public AbilitySave abilities;
    public AchievmentSave achievements;
    public PetSave pets;
    public MonsterSave monsters;
    public PlayerConfig config;
    public EmeraldCounter emerald_counter;
    /// <summary>
    /// Set only by calculate_offline_income when the offline_unlock skill is owned; otherwise stays
    /// null.
    /// </summary>
    [NonSerialized]
    public OfflineLoot offline_loot;

    [SerializeField]
    private double version;
    [SerializeField]
    private String save_time;
    /// <summary>
    /// Level indices of bosses killed this run, each at most once; cleared by both resets.
    /// </summary>
    [SerializeField]
    private List<int> killed_bosses;
    private List<IReset> all_params;

    public PlayerSave()
    {
        masteries = new MasterySave();
        skills = new SkillSave();
        abilities = new AbilitySave();
        buffs = new BuffData();
        inventory = new InventorySave();
        achievements = new AchievmentSave();
        pets = new PetSave();
        monsters = new MonsterSave();
        emerald_counter = new EmeraldCounter();
        hp = new HPSave();
        gold = new GoldSave();

        hits = new DoubleParameter(0, true);
        kills = new DoubleParameter(0, true);
        bosses = new DoubleParameter(0, true);
        coins = new DoubleParameter(0, true);
        chests = new DoubleParameter(0, true);
        items_collected = new DoubleParameter(0, true);
        playtime = new DoubleParameter(0, true);
        deaths = new DoubleParameter(0, true);
        consecutive_kills = new DoubleParameter(0, false);
        consecutive_hits = new DoubleParameter(0, false);
        mastery_level = new DoubleParameter(0, false);
        damage = new DoubleParameter(0, false);
        level = new DoubleParameter(1, false);
        config = new PlayerConfig();  
        killed_bosses = new List<int>();
        build_reset_table();

        // Integer Random.Range excludes its upper bound, so the seed falls between int.MinValue
        // and int.MaxValue - 1.
        seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
    }

    public bool is_dead
    {
        get
        {
            return hp.get_value() <= 0;
        }
    }

    public bool can_drop_emerald
    {
        get
        {
            return emerald_counter.available();
        }
    }

    /// <summary>
    /// Rebuilt after restore so the list points at the objects the fields hold now. A member left
    /// out of it is untouched by both resets.
    /// </summary>
    private void build_reset_table()
    {
        if (all_params == null)
        {
            all_params = new List<IReset>();
        }
        else
        {
            all_params.Clear();
        }
        all_params.Add(hits);
        all_params.Add(kills);
        all_params.Add(bosses);
        all_params.Add(coins);
        all_params.Add(chests);
        all_params.Add(items_collected);
        all_params.Add(playtime);
        all_params.Add(deaths);
        all_params.Add(consecutive_hits);
        all_params.Add(consecutive_kills);
        all_params.Add(mastery_level);
        all_params.Add(damage);
        all_params.Add(level);
        all_params.Add(gold);
        all_params.Add(buffs);
        all_params.Add(skills);
        all_params.Add(masteries);
        all_params.Add(inventory);
        all_params.Add(abilities);
        all_params.Add(achievements);
        all_params.Add(pets);
        all_params.Add(monsters);
        all_params.Add(hp);
        all_params.Add(config);
    }

    public void sign()
    {
        version = GM.ver;
        // A negative GM.ver is stored as 0.
        if (version < 0)
        {
            version = 0;
        }
        // Invariant culture keeps the string parseable by restore_data whatever the device locale.
        save_time = DateTime.Now.ToString(CultureInfo.InvariantCulture);
    }

    public void recalculate_damage()
    {
        damage.set_value(masteries.calculate_damage());
    }

    public void restore_data()
    {
        hp.restore();
        inventory.restore();
        masteries.restore();
        skills.restore();
        abilities.restore();
        buffs.restore();
        achievements.restore();
        pets.restore();
        monsters.restore();
        config.restore();
        build_reset_table();

        // A beginner kit perk found among the skills is removed and turned back into the kit item,
        // which is added only if none is held.
        var kit = GM.parameters.beginner_kit;
        if (skills.has(kit.get_perk().tid))
        {
            skills.remove(kit.get_perk().tid);
            if (inventory.get_item_count(kit) < 1)
            {
                inventory.add(kit, 1);
            }
        }

        recalculate_damage();

        // Saves without a recorded time skip offline income.
        if (!String.IsNullOrEmpty(save_time))
        {
            calculate_offline_income(DateTime.Parse(save_time, CultureInfo.InvariantCulture));
        }
    }

    public void calculate_offline_income(DateTime prev_time)
    {
        var offline_unlock = GM.models.get_model("offline_unlock");
        if (!skills.has(offline_unlock.tid))
        {
            return;
        }

        offline_loot = new OfflineLoot();
        var time = DateTime.Now - prev_time;
        // Reports the full absence, although the rewarded time is capped below.
        offline_loot.time = time.TotalSeconds;
        // Caps the rewarded time at GM.offline_time hours. For example, with a cap of 8, a 20-hour
        // absence pays for 8.
        if (time.TotalHours > GM.offline_time.value)
        {
            time = TimeSpan.FromHours(GM.offline_time.value); 
        }
        int level = (int)(this.level.get_value());
        var base_damage = GM.get_base_damage();
        var level_hp = Numbers.monster_hp(level);
        // Steps down a level at a time until base damage is at least 30% of a monster's hp,
        // stopping at level 1.
        while (base_damage / level_hp < 0.3 && level > 1)
        {
            level -= 1;
            if (level < 1)
            {
                level = 1;
            }
            level_hp = Numbers.monster_hp(level);
        }
        // The kill rate is 20% of damage over hp, capped at 0.2 per second. For example, damage 50
        // against hp 100 gives 0.1 per second, so 3600 seconds yield 360 kills.
        var offline_hits_per_sec = base_damage * 0.2f / level_hp;
        if (offline_hits_per_sec > 0.2f)
        {
            offline_hits_per_sec = 0.2f;
        }
        offline_loot.kills = Math.Round(time.TotalSeconds * offline_hits_per_sec); 
        offline_loot.gold = GM.offline_gold.modify(offline_loot.kills * Numbers.coin_value(level));

        // One gem per 800 kills and one item roll per 2000, rounded to even. For example, 2000
        // kills give 2.5, which rounds to 2 gems, and 1 item roll.
        var offline_gems = (float)Math.Round(offline_loot.kills / 800);
        var offline_items = (int)Math.Round(offline_loot.kills / 2000);

        var saphire = GM.models.get_model("offline_sapphire");
        var topaz = GM.models.get_model("offline_topaz");
        var items = GM.models.get_model("offline_items");

        if (skills.has(topaz.tid) && offline_gems > 0)
        {
           // Each owned gem skill pays a random 70% to 130% of the gem count, floored.
           offline_loot.topazes = Mathf.FloorToInt((UnityEngine.Random.Range(offline_gems * 0.7f, offline_gems * 1.3f)));
        }
        if (skills.has(saphire.tid) && offline_gems > 0)
        {
            offline_loot.sapphiers = Mathf.FloorToInt((UnityEngine.Random.Range(offline_gems * 0.7f, offline_gems * 1.3f)));
        }
        offline_loot.items = new List<Equipment>();
        if (skills.has(items.tid) && offline_items > 0)
        {
            var created_items = new List<EquipmentModel>();
            for (int i = 0; i < offline_items; ++i)
            {
                // Seeds Unity's global random from the save seed, the previous save's second and
                // the roll index, so each roll depends on them.
                UnityEngine.Random.InitState(seed + prev_time.Second + i);
                created_items.Clear();
                GM.drop.chest_prefab.get_equipment(level, created_items);
                // Stops adding at 10 items, although the outer loop keeps rolling.
                for (int j = 0; j < created_items.Count && offline_loot.items.Count < 10; ++j)
                {
                    offline_loot.items.Add(new Equipment(created_items[j], level, seed + j));
                }
            }
            // Reseeds from the current millisecond so later random calls are no longer tied to the
            // save seed.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        }
    }

    public bool boss_is_killed(int level_index)
    {
        return killed_bosses.Contains(level_index);
    }

    public void register_killed_boss(int level_index)
    {
        // Counts every boss kill, repeats included, while the list records each level once.
        bosses.change_value(1);
        if (!killed_bosses.Contains(level_index))
        {
            killed_bosses.Add(level_index);
        }
    }

    public void soft_reset()
    {
        resets++;
        // Rubies are granted before the loop below resets mastery_level, since their count is read
        // from it.
        inventory.add(inventory.ruby, calculate_mastery_rubies());

        for (int i = 0; i < all_params.Count; ++i)
        {
            all_params[i].soft_reset();
        }
        // Puts back the starting level and damage after the fan-out zeroed them.
        level.set_value(1);
        damage.set_value(1);
        killed_bosses.Clear();
        seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        // Holding a beginner kit after the reset adds 2000 gold to the new run.
        if (inventory.get_item_count(GM.parameters.beginner_kit) > 0)
        {
            gold.change_value(2000);
        }
    }

    public void hard_reset()
    {
        resets = 0;
        tutorial_index = 0;

        for (int i = 0; i < all_params.Count; ++i)
        {
            all_params[i].hard_reset();
        }
        level.set_value(1);
        damage.set_value(1);
        killed_bosses.Clear();
    }

    public int calculate_mastery_rubies()
    {
        int result = 0;
        // Mastery level 500 earns one ruby, and each further full 100 earns one more. For example,
        // 780 gives 1 + 2 = 3, and anything below 500 gives none.
        var left_over = (int)mastery_level.get_value();
        if (left_over >= 500)
        {
            left_over -= 500;
            result += 1;
            result += left_over / 100;
        }
        return result;
    }
}
