/*
 * A RangedMonster that advances by jumps instead of walking. When it is still out of range and
 * jump_delay has passed since the last landing, find_target jumps with jump_force; otherwise it
 * stands still. on_grounded stops the unit and records the landing time. spawn sets that time to
 * float.MinValue so the first jump can happen at once. get_aim_point ignores lead time, so shots
 * aim at the current spot even mid-jump.
 */
using UnityEngine;

public class JumpingMonster : RangedMonster
{
    [SerializeField] Vector3 jump_force;
    [SerializeField] float jump_delay;

    float ground_time;

    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);
        ground_time = float.MinValue;
    }

    public override Vector3 get_aim_point(float time = 0)
    {
        // Passing 0 cancels the velocity * time lead that the base adds.
        return base.get_aim_point(0);
    }

    protected override void find_target()
    {
        if (is_grounded && !is_dead)
        {
            float distatnce = move_point.x - position.x;
            float move_distance = speed * timeline.delta_time;

            if (Mathf.Abs(distatnce) > Mathf.Abs(move_distance) + attack_distance)
            {
                if (ground_time + jump_delay < timeline.time && is_grounded)
                {
                    jump(jump_force);
                }
                else if (is_grounded)
                {
                    // Between jumps the monster waits in place rather than walking.
                    velocity.x = 0;
                }
            }
            else
            {
                velocity = Vector3.zero;
                on_reach_target();
            }
        }
    }

    protected override void on_grounded()
    {
        base.on_grounded();
        // Stopping completely on landing keeps the horizontal jump speed from carrying over along
        // the ground.
        velocity = Vector3.zero;
        ground_time = timeline.time;
    }
}
