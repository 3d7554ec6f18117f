/*
 * Describes levels as sets of monster waves. start_level picks the level entry, resets the pack
 * counter and starts the first wave. get_unit_to_spawn then rolls on to a new wave whenever one
 * finishes, until five packs have started. A non-boss level counts as finished once five packs
 * have started and the current wave is done.
 */
using UnityEngine;

[CreateAssetMenu]
public class LevelMap : ScriptableObject {
    
    private const int pack_per_level = 5;

    [SerializeField] int debug_offset;
    [SerializeField] LevelInfo[] levels;
    [SerializeField] int loop_level = 110;
    
    int level_index;
    public int packs;
    public int current_level { get; private set; }
    public MonsterWave current_wave { get; private set; }
    public bool is_boss_level { get; private set; }
    public bool packs_finished => packs >= pack_per_level && current_wave.is_finished;
    public bool level_finished => is_boss_level == false && packs_finished;

    [System.Serializable]
    public struct LevelInfo {
        public bool editor_fold;
        public float spawn_delay;
        public MonsterWave[] waves;
        public MonsterWave[] sorted_waves;
        public Monster boss;
        
        public MonsterWave get_random_wave() {
            return waves[UnityEngine.Random.Range(0, waves.Length)];
        }
    }

    private void OnEnable() {
        current_level = 0;
        level_index = 0;
        packs = 0;
        current_wave = null;
    }

    public void start_level(int level) {
        current_level = level;
        // Level numbers are 1-based and indices 0-based, and the result is then passed through
        // Matan.modul with levels.Length.
        level_index = select_level(current_level) - 1;
        level_index = Matan.modul(level_index, levels.Length);
        packs = 0;
        start_new_wave(0f);
        // A level is a boss level only while its boss is not recorded as killed for this level
        // number.
        is_boss_level = levels[level_index].boss != null && GM.data.boss_is_killed(current_level) == false;
    }
    
    public Unit get_unit_to_spawn(float time, float wave_speed, bool force_spawn) {
        if (current_wave == null) {
            return null;
        }
        // packs is 1 after the first wave starts. Waves roll on at packs 1 to 4; at packs 5 no new
        // wave starts, so get_next returns null once the fifth wave is done.
        if (current_wave.is_finished && packs != 0 && packs % pack_per_level != 0) {
            start_new_wave(time);
        }
        return current_wave.get_next(time, wave_speed, force_spawn);
    }

    public Unit get_boss_prefab() {
        return levels[level_index].boss;
    }

    public void start_new_wave(float time) {
        LevelInfo info = levels[level_index];
        // Pack slots 0 to 4 use a fixed wave from sorted_waves when one is set there, otherwise a
        // random entry from waves.
        int new_pack_index = packs % pack_per_level;
        if (new_pack_index >= 0 
            && new_pack_index < info.sorted_waves.Length
            && info.sorted_waves[new_pack_index] != null) {
                current_wave = info.sorted_waves[new_pack_index];
        } else {
            current_wave = info.get_random_wave();
        }
        current_wave.init(info.spawn_delay);
        current_wave.reset(time);
        packs++;
    }

    int select_level(int actual_level) {
        if (actual_level > loop_level) {
            // Past loop_level, each block of ten levels maps to a seed-dependent decade from 1 to
            // 9 (Mathf.Lerp clamps) and keeps the last digit. With value 0.5, level 125 becomes
            // 55.
            float value = (Matan.uniform_value((actual_level - 1) / 10, GM.data.seed) + 1f)/2f;
            return Mathf.RoundToInt(Mathf.Lerp(1f, 9f, value)) * 10 + actual_level % 10;
        }
        return actual_level;
    }

    [ContextMenu("sh")]
    void reset_spawn_delays() {
        for (int i = 3; i < levels.Length; i++) {
            levels[i].spawn_delay = 1f;
        }
    }
}
