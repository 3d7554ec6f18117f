/*
 * Spawns loot into the scene: pooled coins, new consumables, potions, chests and bags. Most are
 * thrown from a position with a random start velocity drawn from drop_speed_x and drop_speed_y,
 * and all are kept inside the scene's item bounds. monster_drop rolls independent chances for an
 * ordinary kill, and boss_drop gives fixed boss rewards plus level-gated specials. init must run
 * before any coin drop, because it builds the coin pool and starts the bonus-chest timer.
 * SimpleDrop is a serializable chance that can succeed only a limited number of times.
 */
using UnityEngine;


public class Drop : MonoBehaviour {
    [Header("prefabs")]
    public ConsumableDrop sapphire_prefab      = null;
    public ConsumableDrop topaz_prefab         = null;
    public ConsumableDrop raw_ruby_prefab      = null;
    public TreasureChest  chest_prefab         = null;

    [SerializeField] private ConsumableDrop consumable_drop = null;
    [SerializeField] private ConsumableDrop emerald_prefab = null;
    [SerializeField] private ConsumableDrop mastery_pot_prefab = null;
    [SerializeField] private AudioSet bonus_snd = null;
    [SerializeField] private float bonus_drop_cd = 0;
    [SerializeField] private float bonus_drop_chance = 0;
    [SerializeField] private float bonus_min_level = 0;
    [SerializeField] private Coin coin_prefab = null;
    [SerializeField] private float potion_drop = 0;
    [SerializeField] private float cd_pot_drop = 0;
    [SerializeField] private float bag_drop = 0;
    [SerializeField] private Vector2 drop_speed_x = default(Vector2); 
    [SerializeField] private Vector2 drop_speed_y = default(Vector2);
    [SerializeField] private TreasureChest boss_chest_prefab = null;
    [SerializeField] private TresureBag bag_prefab = null;
    [SerializeField] private HealPotion heal_potion_prefab = null;
    [SerializeField] private AudioSet coin_flip = null;

    [Header("special drop")]
    [SerializeField] private EquipmentModel demo_weapon = null;
    [SerializeField] private PetEgg chicken_egg = null;
    [SerializeField] private PetEgg bat_egg = null;
    [SerializeField] private PetEgg dragon_egg = null;
    [SerializeField] private ConsumableModel bestiary = null;
    public CooldownPotion cooldwon_pot_prefab = null;

    private float last_bonus = 0;
    /// <summary>
    /// Coins are reused: on_coin_removed pushes them back here instead of destroying them.
    /// </summary>
    private PersistantPool<Coin> coin_pool = null;

    public void init () {
        // Starts with 5 coins and is handed on_coin_created, which deactivates a coin so it stays
        // hidden until dropped.
        coin_pool = new PersistantPool<Coin>(coin_prefab, 5, on_coin_created);
        // Starting the timer now makes the first bonus chest wait a full cooldown after init.
        last_bonus = Core.Layer.main.time;
    }

    private void on_coin_created (Coin coin) {
        coin.gameObject.SetActive(false);
    }

    public void emerald (Vector3 position, int count) {
        // When emeralds are not allowed, nothing is counted or spawned.
        if (!GM.data.can_drop_emerald) return;
        GM.data.emerald_counter.update_count(count);
        consumable(emerald_prefab, position, count);
    }

    public void coin (Vector3 position, double value, float force = 1) {
        var c = coin_pool.pop();
        var start_speed = new Vector3 (
            Random.Range(drop_speed_x.x, drop_speed_x.y),
            Random.Range(drop_speed_y.x, drop_speed_y.y)
        );
        // Velocity scales with force. Picking the coin up credits its gold_value through
        // on_coin_picked, and removal returns it to the pool.
        c.drop(GM.scene.item_bounds, position, start_speed * force, GM.current_level, value, on_coin_picked, on_coin_removed);
        GM.sounds.play(coin_flip);
    }

    public void consumable (ConsumableDrop item, Vector3 position, int count, float force = 3f) {
        // A fresh copy of the prefab is made per call, and that single object carries the whole
        // count.
        var drop_item = Instantiate(item);
        var start_speed = new Vector3 (
            Random.Range(drop_speed_x.x, drop_speed_x.y),
            Random.Range(drop_speed_y.x, drop_speed_y.y)
        );
        drop_item.drop(GM.scene.item_bounds, position, start_speed, GM.current_level, count);
    }

    public void consumable (ConsumableModel item, Vector3 position, int count = 1, float force = 3f) {
        // Builds a generic drop from consumable_drop and assigns the model, so any ConsumableModel
        // can drop without a prefab of its own.
        var drop_item = Instantiate(consumable_drop);
        drop_item.set_model(item);
        var start_speed = new Vector3 (
            Random.Range(drop_speed_x.x, drop_speed_x.y),
            Random.Range(drop_speed_y.x, drop_speed_y.y)
        );
        drop_item.drop(GM.scene.item_bounds, position, start_speed, GM.current_level, count);
    }

    public void drop_item (DropableItem item, Vector3 position, float force = 1) {
        drop_item(item, position, GM.current_level, force);
    }

    /// <summary>
    /// Expects an item that already exists, which is why callers pass an Instantiate result. The
    /// level argument lets a drop use a level other than the current one.
    /// </summary>
    public void drop_item (DropableItem item, Vector3 position, int level, float force = 1) {
        var start_speed = new Vector3 (
            Random.Range(drop_speed_x.x, drop_speed_x.y),
            Random.Range(drop_speed_y.x, drop_speed_y.y)
        );
        item.drop(GM.scene.item_bounds, position, start_speed, level);
    }

    public void test_chest_drop () {
        boss_chest(new Vector3(1, 0, 0));
    }

    public void monster_drop (Vector3 position) {
        if (GM.data.level.get_max() > bonus_min_level) {
            // The cooldown shrinks with drop_time_reduction. For example, bonus_drop_cd 60 with a
            // reduction of 0.25 gives 60 × 0.75 = 45 seconds between chances.
            if (Core.Layer.main.time > last_bonus + bonus_drop_cd * (1d - GM.drop_time_reduction.value)) {
                if (Random.value < bonus_drop_chance) {
                    // The timer resets only on a successful roll, so after a failed roll the next
                    // kill can try again straight away.
                    last_bonus = Core.Layer.main.time;
                    chest(position);
                }
            }
        }
        // Fires only when the total kill count is exactly 70 at the moment of this drop.
        if (GM.data.kills.get_total() == 70) {
            drop_item(demo_weapon.get_dropable_item(GM.current_level), position);
        }

        // Each remaining drop is its own roll, so one kill can yield a coin, both potions and a
        // bag together.
        if (Random.value < GM.coin_chance.value) coin(position, Numbers.coin_value());
        if (Random.value < potion_drop) heal_potion(position);
        if (Random.value < cd_pot_drop) drop_item(Instantiate(cooldwon_pot_prefab), position);
        if (Random.value < bag_drop) bag(position);
    }

    public void boss_drop (Vector3 position) {
        boss_chest(position);
        // Integer Random.Range excludes the upper bound, so the boss drops 1 or 2 heal potions.
        int count = Random.Range(1, 3);
        for (int i = 0; i < count; i++) GM.drop.heal_potion(position);
        // A mastery potion drops at level 30 only before the first reset.
        if (GM.current_level == 30 
            && GM.data.resets < 1)
            consumable(mastery_pot_prefab, position, 1);
            
        // The else chain picks at most one special per boss by level, and the special is skipped
        // once it is already in the inventory.
        if (GM.current_level == 20 
            && !GM.data.inventory.has(bestiary.tid))
            consumable(bestiary, position);
        else if (GM.current_level == 60 
            && !GM.data.inventory.has(chicken_egg.tid))
            consumable(chicken_egg, position);
        else if (GM.current_level == 90 
            && !GM.data.inventory.has(bat_egg.tid))
            consumable(bat_egg, position);
        else if (GM.current_level == 150 
            && !GM.data.inventory.has(dragon_egg.tid))
            consumable(dragon_egg, position);
        
        // The ruby count comes from Numbers.gem_count on the level value, truncated to int; when
        // that gives zero, no rubies drop.
        var count_gems = (int)Numbers.gem_count(GM.data.level.get_value());
        if (count_gems > 0) consumable(raw_ruby_prefab, position, count_gems);
    }

    public void heal_potion (Vector3 position) {
        drop_item(Instantiate(heal_potion_prefab), position);
    }

    public void chest (Vector3 position) {
        GM.sounds.play(bonus_snd);
        // Chests, boss chests and bags pop straight up at speed 3 instead of using the random
        // spread.
        Instantiate(chest_prefab).drop(GM.scene.item_bounds, position, new Vector3(0, 3, 0), GM.current_level);
    }

    public void boss_chest (Vector3 position) {
        GM.sounds.play(bonus_snd);
        Instantiate(boss_chest_prefab).drop(GM.scene.item_bounds, position, new Vector3(0, 3, 0), GM.current_level);
    }

    public void bag (Vector3 position) {
        GM.sounds.play(bonus_snd);
        Instantiate(bag_prefab).drop(GM.scene.item_bounds, position, new Vector3(0, 3, 0), GM.current_level);
    }

    private void on_coin_picked (Coin coin) {
        GM.pickup_coin(coin.gold_value);
    }

    private void on_coin_removed (Coin coin) {
        coin_pool.push(coin);
    }

    public void coin_fountaint (Vector3 position, double value, float force, float time, int count, float delay = 0) {
        StartCoroutine(fountain(position, value, force, time, count, delay));
    }

    /// <summary>
    /// Spreads count coins evenly over time seconds after an optional delay. For example, time 2
    /// and count 10 drop one coin every 0.2 seconds.
    /// </summary>
    System.Collections.IEnumerator fountain (Vector3 position, double value, float force, float time, int count, float delay) {
        if (delay > 0) yield return new WaitForSeconds(delay);
        // One wait object is created and reused for every coin.
        var coin_timer = new WaitForSeconds(time / count);
        while (count > 0) {
            coin(position, value, force);
            count--;
            yield return coin_timer;
        }
    }
}

[System.Serializable]
public struct SimpleDrop {
    public float chance;
    public int count;

    /// <summary>
    /// Each success spends one of count, so a count of 2 can succeed at most twice. Because this is
    /// a struct, the decrement only persists when check is called on the stored field rather than
    /// on a copy.
    /// </summary>
    public bool check () {
        var val = Random.value;
        if (count > 0 && val < chance) {
            count--;
            return true;
        }
        return false;
    }
}
