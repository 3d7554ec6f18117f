/*
 * Abstract base for thrown-projectile abilities. use throws through the subclass's
 * throw_projectile and only then starts the cooldown. reassemble just resets damage to
 * default_damage and leaves perk scaling and crit_damage to subclasses.
 */
using UnityEngine;

public abstract class ProjectileCore : AbilityCore {

    [SerializeField] protected double default_damage;

    protected double damage;
    protected double crit_damage;
    protected readonly StringNumber damage_tip = new StringNumber("{0:P0}");

    public override bool use() {
        if (controller.cooldown.is_ready) {
            throw_projectile();
            controller.cooldown.start(GM.cdr.value);
            return true;
        }
        return false;
    }
    
    protected abstract void throw_projectile();
    
    public override void reassemble() {
        base.reassemble();
        damage = default_damage;
    }
}
