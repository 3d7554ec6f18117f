/*
 * A template instance of this component owns a pool of copies of itself. play_at pops a copy,
 * places it and plays it. The copy returns itself to the pool once its system's main duration has
 * elapsed.
 */
using UnityEngine;

public class PoolableParticles : MonoBehaviour {
    
    [SerializeField] ParticleSystem particles;
    [SerializeField] int prebake_count;
    [SerializeField] int max_count = 10;
    PersistantPool<PoolableParticles> pool;
    Vector3 angles;

    public float duration => particles.main.duration;
    
    public PoolableParticles play_at(Vector3 point, float angle = 0f) {
        if (pool == null) {
            create_pool();
        }

        // Caps live copies at max_count, 10 by default; further requests are dropped and return
        // null.
        if (pool.active_count >= max_count) {
            return null;
        }

        var p = pool.pop();
        p.transform.position = point;
        // Copies keep the template's x and y rotation captured in create_pool; only z is set from
        // angle.
        p.transform.eulerAngles = new Vector3(angles.x, angles.y, angle);
        p.play();
        return p;
    }

    public void create_pool() {
        angles = transform.eulerAngles;
        pool = new PersistantPool<PoolableParticles>(this, prebake_count, (p) => {
            p.pool = pool;
            p.angles = angles;
            p.gameObject.SetActive(false);
        });
    }

    void play() {
        gameObject.SetActive(true);
        particles.Play();
        Invoke("on_end", particles.main.duration);
    }

    /// <summary>
    /// A copy with no pool reference is destroyed instead of being recycled.
    /// </summary>
    void on_end() {
        if (pool != null) {
            gameObject.SetActive(false);
            pool.push(this);
        } else {
            Destroy(gameObject);
        }
    }
    
    public void clear_pool() {
        if (pool != null) {
            pool.clear();
        }
    }

    private void Reset() {
        particles = GetComponent<ParticleSystem>();
    }

}
