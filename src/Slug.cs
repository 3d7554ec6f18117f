/*
 * A Monster that attacks only once and removes itself doing so. After the base hit it shows the
 * hit particle, hides its view objects, disables its collider, marks itself dead and clears its
 * action. It then queues removal with the particle duration and reports its death with true. kill
 * is never called here, so no death animation, death sound or GM.monster_killed report happens.
 */
using UnityEngine;

public class Slug : Monster
{
    [SerializeField] ParticleSystem hit_particle;
    [SerializeField] private GameObject[] view_objs;

    protected override void perform_attack()
    {
        if (!is_dead)
        {
            base.perform_attack();
            hit_particle.gameObject.SetActive(true);
            for (int i = 0; i < view_objs.Length; i++)
            {
                view_objs[i].gameObject.SetActive(false);
            }

            box.enabled = false;
            is_dead = true;
            set_action(null);
            // The removal delay matches the particle's main duration, so the effect finishes
            // before the object is destroyed.
            invoker.add(new InvokeMethod(hit_particle.main.duration, remove, timeline));
            on_unit_dead.dispatch(this, true);
        }
    }
}
