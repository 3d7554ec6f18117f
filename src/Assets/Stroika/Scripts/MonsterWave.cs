/*
 * Lists unit entries, each a prefab with a count range. get_next hands out prefabs in order and
 * rolls each entry's count when that entry is reached. Spawns are spaced by the delay divided by
 * the wave speed.
 */
using UnityEngine;

[CreateAssetMenu]
public class MonsterWave : ScriptableObject {
    
    [SerializeField] UnitInfo[] monsters;

    int unit_index, unit_count;
    int counter;
    float last_spawn = 0f;
    float delay;
    float spawn_delay = 1.4f;

    public bool is_finished => unit_index >= monsters.Length;
    public int count => monsters.Length;

    [System.Serializable]
    public struct UnitInfo {
        public Unit prefab;
        public Vector2Int count;
    }

    public void init(float spawn_delay) {
        this.spawn_delay = spawn_delay;
    }

    public void reset() {
        unit_index = 0;
        counter = 0;
        last_spawn = 0f;
        delay = spawn_delay;
        if (monsters.Length > 0) {
            // Integer Random.Range excludes its max, hence the +1: a count of (2, 4) gives 2, 3 or
            // 4.
            unit_count = Random.Range(monsters[unit_index].count.x, monsters[unit_index].count.y + 1);
        }
    }

    public void reset(float reset_time) {
        reset();
        last_spawn = reset_time;
    }

    public Unit get_next(float time, float wave_speed, bool force_spawn) {

        if (is_finished) {
            return null;
        }
        UnitInfo info = monsters[unit_index];
        // With spawn_delay 1.4 and wave_speed 2, a unit comes 0.7 s after the previous one;
        // force_spawn skips the wait.
        if (time > last_spawn + delay / wave_speed || force_spawn) { 
            last_spawn = time;
            counter++;
            var u = info.prefab;
            // counter is at least 1 here, so an entry whose rolled count is 0 still yields one
            // unit.
            if (counter >= unit_count) {
                unit_index++;
                if (unit_index < monsters.Length) {
                    var next = monsters[unit_index];
                    unit_count = Random.Range(next.count.x, next.count.y + 1);
                }
                counter = 0;
            }
            delay = spawn_delay;
            return u;
        }
        return null;
    }
}
