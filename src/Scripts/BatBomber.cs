/*
 * A bomber that shuttles between its spawn target and a point off to the side. on_reach_target
 * alternates two states. Arriving at the target releases the bomb and heads to x = ±10. Arriving
 * there re-attaches the bomb and heads back. When killed it gets an upward velocity, falls under
 * Unit.move gravity and, on landing dead, plays a poof and removes itself.
 */
using UnityEngine;

public class BatBomber : Monster
{
    [SerializeField] Bomb bomb;
    [SerializeField] AudioSet poof_snd;
    bool is_reloading;
    Vector3 anchor;
    Vector3 bomb_anchor;
    private void Start()
    {
        bomb.on_finish = on_bomb_hit;
        // Recording the bomb's local offset lets reload put it back in exactly the same spot after
        // it has been detached.
        bomb_anchor = bomb.transform.localPosition;
    }

    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);
        // anchor keeps the target chosen by Monster.spawn, so each return trip goes to the same
        // point.
        anchor = move_point;
    }

    protected override void kill()
    {
        base.kill();
        // Upward speed 3 makes the corpse hop before gravity brings it down to ground_level.
        velocity.y = 3;
    }

    protected override void on_reach_target()
    {
        if (is_reloading)
        {
            reload();
            move_point = anchor;
            is_reloading = false;
        }
        else
        {

            is_reloading = true;
            // Unparenting frees the bomb from the bat's transform, so it no longer moves with the
            // bat.
            bomb.transform.SetParent(null);
            bomb.is_active = true;
            move_point = new Vector3(10 * Mathf.Sign(velocity.x), move_point.y);
        }
    }

    void reload()
    {
        bomb.transform.SetParent(transform);
        bomb.transform.localPosition = bomb_anchor;
        bomb.gameObject.SetActive(true);
    }

    void on_bomb_hit()
    {
    }

    protected override void on_grounded()
    {
        base.on_grounded();
        if (is_dead)
        {
            GM.particles.play_poof(position);
            GM.sounds.play(poof_snd);
            remove();
        }
    }
}
