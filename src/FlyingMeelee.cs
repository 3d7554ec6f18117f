/*
 * A Monster whose kill also sets horizontal velocity to zero after the base death handling.
 */
using UnityEngine;

public class FlyingMeelee : Monster
{
    [SerializeField] AudioSet poof_snd;

    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);

    }

    protected override void kill()
    {
        base.kill();
        velocity.x = 0;
    }
}
