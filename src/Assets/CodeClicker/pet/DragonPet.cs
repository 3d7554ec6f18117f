/*
 * Flying pet that mirrors the player's weapon throws. On each throw it plays its attack animation
 * and, after attack_frame, fires an arrow, or a fireball once fireball_count arrows have been
 * fired since the last one. Each weapon hit gives pet XP, and the pet level raises the global
 * basic attack bonus, which returns to 1 on destroy. The animator's attack speed parameter follows
 * the game's attack speed and is updated only when the value changes.
 */
using UnityEngine;

public class DragonPet : PetCore {
    [SerializeField] TurretProjectile arrow;
    [SerializeField] TurretProjectileAOE fireball;
    [SerializeField] AudioSet attack_snd;
    [SerializeField] float attack_frame;


    [SerializeField] int fireball_count;
    [SerializeField] float amplitude = 0.2f;
    [SerializeField] float friquency = 1;

    [SerializeField] double base_damage;
    [SerializeField] double damage_per_level = 0.01;

    int attack_hash;
    /// <summary>
    /// Arrows fired since the last fireball; it is reset whenever the dragon is enabled.
    /// </summary>
    int attack_count;
    int attack_speed_hash;

    Vector3 anchor;
    double damage;
    int count;
    float attack_speed;

    protected override void Awake() {
        base.Awake();
        attack_hash = Animator.StringToHash("attack");
        attack_speed_hash = Animator.StringToHash("attack_speed");
        // Set before the first frame so the first attack animation already uses the current speed.
        set_attack_speed((float)GM.get_attack_speed());
        anchor = GM.scene.pet_place.position;
        position = anchor;
    }

    protected override void on_xp() {
        base.on_xp();
        // Level 10 with damage_per_level 0.01 gives a basic attack bonus of 1.1.
        Pet.basic_attack_bonus = 1 + get_bonus_value(GM.data.pets.get_level());
    }

    public override double get_bonus_value (int level) {
        return level * damage_per_level;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        Pet.basic_attack_bonus = 1;
    }

    void OnEnable() {
        attack_count = 0;
        // Subscribed only while enabled, so a disabled dragon neither attacks nor earns XP.
        GM.on_weapon_throw.add(on_throw);
        GM.on_weapon_hit.add(on_hit);
    }

    void OnDisable() {
        GM.on_weapon_throw.remove(on_throw);
        GM.on_weapon_hit.remove(on_hit);
    }

    void on_hit(Unit unit) {
        GM.data.pets.add_xp(xp_per_action);
    }

    void attack(float t) {
        // Projectiles use base_damage at every level; the level affects only
        // Pet.basic_attack_bonus.
        damage = base_damage;
        GM.sounds.play(attack_snd);

        // With fireball_count 3, attacks one to three fire arrows, the fourth fires a fireball,
        // and then the count restarts.
        if (attack_count < fireball_count) {
            arrow.launch(GM.scene.aim, GM.get_damage(damage, 1, 0));
            attack_count++;
        } else {
            attack_count = 0;
            fireball.launch(GM.scene.aim, 0.7f, GM.get_damage(damage, 1, 0), null);
        }
    }

    void on_throw() {
        play_animation(attack_hash, true);
        invoker.add(new PreciseInvokeMethod(attack_frame, attack, timeline));
    }

    public override void update_frame() {
        invoker.update();
        set_attack_speed((float)GM.get_attack_speed());

        position.y = anchor.y + Mathf.Sin(timeline.time * friquency) * amplitude;
        transform.position =position;
    }

    void set_attack_speed(float value) {
        // Skips SetFloat on frames where the attack speed has not changed.
        if (attack_speed != value) {
            attack_speed = value;
            anim.SetFloat(attack_speed_hash, value);
        }
    }
}
