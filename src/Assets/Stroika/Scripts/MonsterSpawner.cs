/*
 * Spawns and tracks the monsters of the current level. init starts level 1, subscribes to GM's
 * level-change event and then syncs to GM.current_level. Each frame, update_frame refreshes the
 * closest living monster and asks LevelMap for the next unit, which is spawned just off the
 * camera's right edge. A boss death, or an emptied field after the last pack, completes the level;
 * an emptied field after a finished wave starts the next wave.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawner : CustomBehaviour {
    
    private const int min_monster_count = 5;

    [SerializeField] CameraBounds camera_bounds;
    [SerializeField] float boss_monster_delay = 0.5f;
    [SerializeField] bool allow_spawn;

    public readonly EventDispatcher<int> on_level_finished = new EventDispatcher<int>();
    public readonly EventDispatcher on_level_started = new EventDispatcher();
    
    public bool level_complete { get; private set; }
    public Unit closest_monster { get; private set; }

    int max_monsters = 10;
    float next_spawn;
    float camera_max_x;
    List<Unit> monsters;
    LevelMap levels;
    bool boss_alive = false;

    public void init() {
        monsters = new List<Unit>();
        levels = GM.scene.levels;
        levels.start_level(1);
        GM.on_level_data_change.add(on_level_changed);
        camera_max_x = camera_bounds.bounds.max.x;
        // on_level_changed restarts LevelMap only when GM.current_level differs from the level 1
        // just started, though it always clears level_complete and boss_alive.
        on_level_changed();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GM.on_level_data_change.remove(on_level_changed);
    }

    private void on_level_changed() {
        level_complete = false;
        boss_alive = false;
        int level = GM.current_level;
        if (levels.current_level != level) {
            levels.start_level(level);
            if (levels.is_boss_level) {
                Unit prefab = levels.get_boss_prefab();
                // A boss appears one body width beyond the camera's right edge, halfway up the
                // ground band.
                spawn(prefab, new Vector3(camera_max_x + prefab.info.bounds.size.x,
                    (GM.scene.ground_min + GM.scene.ground_max) / 2f));
                boss_alive = true;
            }
            on_level_started.dispatch();
        }
    }

    public List<Unit> get_monsters() {
        return monsters;
    }

    /// <summary>
    /// Insertion sort by ascending x; monsters with equal x keep their order.
    /// </summary>
    public void sort_monsters() {
        for (int i = 1; i < monsters.Count; i++) {
            Unit key = monsters[i];
            int j = i - 1;
            while (j >= 0 && monsters[j].position.x > key.position.x) {
                monsters[j + 1] = monsters[j];
                j--;
            }
            monsters[j + 1] = key;
        }
    }

    public Unit random_monster() {
        return monsters.Count > 0 ? monsters[Random.Range(0, monsters.Count)] : null;
    }

    public override void update_frame() {
        // closest_monster is replaced only by a living monster with a smaller x, or when it is
        // null or dead. It is not cleared when the list empties.
        for (int i = 0; i < monsters.Count; i++) {
            if (valid_monster(monsters[i])) {
                if (!valid_monster(closest_monster)) {
                    closest_monster = monsters[i];
                } else if (closest_monster.position.x > monsters[i].position.x) {
                    closest_monster = monsters[i];
                }
            }
        }
        iterate_wave();
    }

    bool valid_monster(Unit unit) {
        return unit != null && unit.is_dead == false;
    }

    void iterate_wave() {
        // Spawning stops while allow_spawn is off or ten monsters are alive.
        if (allow_spawn == false || monsters.Count >= max_monsters) {
            return;
        }
        float speed = GM.data.config.get_spawn_speed();
        if (boss_alive) {
            // The speed divides the wave delay, so with the default 0.5 a living boss doubles the
            // gap between spawns.
            speed *= boss_monster_delay;
        }

        // An empty field forces the next spawn regardless of the delay.
        Unit spawn_monster = levels.get_unit_to_spawn(timeline.time, speed, monsters.Count == 0);
        if(spawn_monster != null) {
            spawn(spawn_monster, new Vector3(camera_max_x + spawn_monster.info.bounds.size.x,
                    GM.scene.random_floor_level()));
        }
    }

    public Unit spawn(Unit prefab, Vector3 point) {
        Unit monster = Instantiate(prefab);
        monster.spawn(point);
        monster.gameObject.SetActive(true);
        monsters.Add(monster);
        // This death callback removes the monster from the list and advances waves or levels.
        monster.on_unit_dead.add(on_monser_dead);
        return monster;
    }

    public void reset() {
        // Existing monsters are removed back to front, then the list is cleared and the level
        // restarts from the stored level value.
        for (int i = monsters.Count - 1; i > -1; i--) {
            if (monsters[i] != null) {
                monsters[i].remove();
            }
        }
        monsters.Clear();
        levels.start_level((int)GM.data.level.get_value());
        level_complete = false;
        boss_alive = false;
        if (levels.is_boss_level) {
            Unit prefab = levels.get_boss_prefab();
            spawn(prefab, new Vector3(camera_max_x + prefab.info.bounds.size.x,
                (GM.scene.ground_min + GM.scene.ground_max) / 2f));
            boss_alive = true;
        }
        on_level_started.dispatch();
    }
    
    public void on_level_complete() {
        level_complete = true;
        boss_alive = false;
        on_level_finished.dispatch(GM.current_level);
        // With repeat_level the same level continues with a new wave; otherwise GM.finish_level is
        // asked to move on.
        if (GM.data.config.repeat_level) {
            levels.start_new_wave(timeline.time);
        } else {
            start_next_level();
        }
    }

    public void start_next_level() {
        GM.finish_level();
    }

    void on_monser_dead(Unit unit, bool is_killed) {
        monsters.Remove(unit);
        Monster dead_monster = unit as Monster;
        if (dead_monster.monster_is_boss) {
            boss_alive = false;
            on_level_complete();
        } else if (monsters.Count == 0) {
            if (levels.level_finished) {
                on_level_complete();
            } else if (levels.current_wave.is_finished) {
                levels.start_new_wave(timeline.time);
            }
        }
    }

    bool not_enoug_monsters() {
        return GM.data.level.get_value() < 2d ? monsters.Count < 2 : monsters.Count < min_monster_count;
    }
}
