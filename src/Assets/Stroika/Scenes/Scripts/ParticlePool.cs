/*
 * Holds one PoolableParticles template per effect and routes play requests to it. init builds
 * three pools up front; the others are built on first play, because play_at creates a missing
 * pool.
 */
using UnityEngine;

public class ParticlePool : MonoBehaviour {

    [SerializeField] PoolableParticles hit;
    [SerializeField] PoolableParticles crit_hit;
    [SerializeField] PoolableParticles poof;
    [SerializeField] PoolableParticles hit_aoe;
    [SerializeField] PoolableParticles pet_apear;

    public void init() {
        hit.create_pool();
        crit_hit.create_pool();
        poof.create_pool();
    }

    public void play_hit(Vector3 point, bool critical = false) {
        if (critical) {
            crit_hit.play_at(point);
        } else {
            hit.play_at(point);
        }
    }

    public void play_poof(Vector3 point) {
        poof.play_at(point);
    }

    public void play_pet_apear(Vector3 point) {
        pet_apear.play_at(point);
    }

    public void play_hit_aoe(Vector3 point, float scale) {
        var p = hit_aoe.play_at(point);
        // play_at returns null when the effect is at its active cap, so scaling is skipped in that
        // case.
        if (p != null) {
            p.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

}
