/*
 * Shared enemy behaviour built on Unit. On spawn it takes its target point from the scene, turns
 * to face it, registers an HP bar, and makes bosses immune to slow and stun. The action chain
 * starts with idle, which selects find_target. Reaching the target selects attact_hero, and
 * perform_attack then damages the hero. Hits can drop coins. A kill plays a poof, reports the
 * death to GM and may spawn death_spawn copies around its x.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Monster : Unit
{
    [SerializeField] Vector3 spawn_offset;

    [SerializeField] Monster death_spawn;

    [SerializeField] int death_spawn_count;

    [SerializeField] float spawn_range;
    [SerializeField] bool has_drop = true;
    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);
        move_point = GM.scene.get_monster_target();
        flip(Mathf.Sign(move_point.x - spawn_point.x));
        GM.scene.gui.show_monster_hp(this, is_boss);
        if (is_boss)
        {
            slow_immunity = true;
            stun_immunity = true;
        }
    }

    public bool HasDrop()
    {
        return has_drop;
    }


    protected override void kill()
    {
        // The guard stops a second call from repeating the poof, the kill report and the death
        // spawns.
        if (is_dead)
        {
            return;
        }
        GM.particles.play_poof(get_aim_point(0));
        GM.monster_killed(this);
        base.kill();
        if (death_spawn != null)
        {
            spawn_mosnters();
        }

    }

    public override void take_damage(Damage dmg)
    {
        // Random.value lies in [0,1], so a hit_coin value of 0.2 drops a coin on about one hit in
        // five. The check runs before base damage, so the killing blow can drop one too.
        if (!is_dead && Random.value < GM.hit_coin.value)
        {
            GM.drop.coin(get_aim_point(0), Numbers.coin_value(), 1);
        }
        base.take_damage(dmg);

    }

    protected override void on_reach_target()
    {
        velocity = Vector3.zero;
        set_action(attact_hero);
    }

    void spawn_mosnters()
    {
        float x = position.x;
        for (int i = 0; i < death_spawn_count; i++)
        {
            // Each child lands within spawn_range of the dead monster's x. For x = 2 and range
            // 0.5, that means between 1.5 and 2.5. position.x is left at the last random value.
            position.x = x + Random.Range(-spawn_range, spawn_range);
            GM.scene.spawner.spawn(death_spawn, position);
        }
    }

    protected override void idle()
    {
        set_action(find_target);
    }

    protected override void perform_attack()
    {
        if (!is_dead)
        {
            GM.hit_hero(this, monster_damage);
            GM.sounds.play(attack_snd);
        }
    }
}
