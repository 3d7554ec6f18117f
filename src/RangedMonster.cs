/*
 * A Monster that attacks by launching its projectile toward the scene's shoot point,
 * re-initialising the projectile with its own transform on every spawn.
 */
using UnityEngine;

public class RangedMonster : Monster
{
    [SerializeField] LinearProjectile projectile;

    public override void spawn(Vector3 spawn_point)
    {
        base.spawn(spawn_point);
        projectile.init(transform);
    }

    protected override void perform_attack()
    {
        projectile.launch(GM.scene.get_shoot_point(), this, monster_damage);
        GM.sounds.play(attack_snd);
    }
}
