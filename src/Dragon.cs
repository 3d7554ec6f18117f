/*
 * A Monster that spawns raised above its ground line and attacks with a fire effect. Each attack
 * damages the hero, then moves a separate fire Animator to position + fire_point and replays it.
 * The fire Animator is created once in Awake, kept hidden between attacks and destroyed together
 * with the dragon.
 */
using UnityEngine;

public class Dragon : Monster
{
    [SerializeField] Vector3 fire_point;
    [SerializeField] Animator fire_prefab;
    [SerializeField] float fire_time;
    [SerializeField] float flying_hight;
    Animator fire;
    protected override void Awake()
    {
        base.Awake();
        // Instantiated without a parent, so the fire neither follows nor flips with the dragon;
        // perform_attack places it each time, and OnDestroy has to destroy it explicitly.
        fire = Instantiate(fire_prefab);
        fire.gameObject.SetActive(false);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (fire != null)
        {
            Destroy(fire.gameObject);
        }
    }
    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);
        // ground_level keeps spawn_point.y, and is_grounded is false, so Unit.move applies gravity
        // until position reaches that level again.
        position.y += flying_hight;
        transform.position = position;
        is_grounded = false;
    }


    protected override void perform_attack()
    {
        if (!is_dead)
        {
            GM.hit_hero(this, monster_damage);
            fire.transform.position = position + fire_point;
            fire.gameObject.SetActive(true);
            // Playing from normalized time 0 restarts the clip even when the fire is still visible
            // from the previous attack.
            fire.Play("play", 0, 0);
            // hide_fire is queued on the dragon's invoker with fire_time.
            invoker.add(new InvokeMethod(fire_time, hide_fire, timeline));
        }
    }

    void hide_fire()
    {
        fire.gameObject.SetActive(false);
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + fire_point, 0.04f);
    }
}
