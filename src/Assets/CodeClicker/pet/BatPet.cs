/*
 * Flying pet that bobs on a sine wave around the scene's pet place and attacks on its own
 * cooldown. While enabled it raises the global autocast and autoaim counters. Each ability use
 * adds a charge and pet XP. When the cooldown is ready it plays the attack animation and, after
 * attack_frame, fires an arrow at unit damage. Once enough charges are stored, it spends them on a
 * grenade scaled by pet level instead.
 */
using UnityEngine;

public class BatPet : PetCore {
    [SerializeField] TurretProjectile arrow;
    [SerializeField] Grenade grenade;

    [SerializeField] double base_damage;
    [SerializeField] double dmg_per_level = 0.03;
    [SerializeField] ManualCooldown attack_cd;
    [SerializeField] float attack_frame;
    [SerializeField] AudioSet attack_snd;

    [SerializeField] float amplitude = 0.2f;
    [SerializeField] float friquency = 1;
    [SerializeField] int charges_to_hit = 3;

    Vector3 anchor;
    int attack_hash;
    double damage;
    int charges;

    protected override void Awake() {
        base.Awake();
        attack_hash = Animator.StringToHash("attack");
        anchor = GM.scene.pet_place.position;
        // Stored in position so the base Start plays the appear effect at the perch.
        position = anchor;

        Ability.on_ability_use.add(on_ability_used);
    }

    protected override void OnDestroy() {
        Ability.on_ability_use.remove(on_ability_used);
        base.OnDestroy();
    }

    void on_ability_used(Ability a) {
        ++charges;
        GM.data.pets.add_xp(xp_per_action);
    }

    public override double get_bonus_value(int level) {
        return base_damage + level * dmg_per_level;
    }

    void OnEnable() {
        // Counters rather than flags, so several sources can enable autocast at once; OnDisable
        // subtracts exactly what this adds.
        GM.autocast += 1;
        GM.autoaim += 1;
        attack_cd.start(0);
    }

    void OnDisable() {
        GM.autocast -= 1;
        GM.autoaim -= 1;
    }

    void attack(float t) {
        GM.sounds.play(attack_snd);
        // With charges_to_hit 3, four ability uses leave charges at 4; the next attack throws a
        // grenade and leaves 1.
        if (charges < charges_to_hit) {
            arrow.launch(GM.scene.aim, GM.get_damage(1, 1, 0));
        } else {
            charges -= charges_to_hit;
            // Grenade damage grows with pet level: base_damage 1, level 10 and 0.03 per level give
            // 1.3.
            damage = get_bonus_value(GM.data.pets.get_level());
            grenade.launch(grenade.transform.position, GM.scene.aim, GM.get_damage(damage, 1, 0), null);
        }
    }

    public override void update_frame() {
        invoker.update();
        attack_cd.update(timeline.delta_time);

        if (attack_cd.is_ready) {
            play_animation(attack_hash, true);
            // Delays the shot until attack_frame so it lines up with the animation; the invoker
            // runs it from update_frame.
            invoker.add(new PreciseInvokeMethod(attack_frame, attack, timeline));
            attack_cd.start(0);
        }

        // With amplitude 0.2 and frequency 1 the bat swings ±0.2 around the anchor height over a
        // period of 2π timeline seconds.
        position.y = anchor.y + Mathf.Sin(timeline.time * friquency) * amplitude;
        transform.position = position;
    }
}
