/*
 * A character that attacks in an endless loop timed by the timeline rather than by animation
 * events. init creates the invoker, caches animator hashes and converts frame counts to seconds.
 * It then starts the first attack, registers with Core.Updater, subscribes to inventory slot
 * changes and equips the current weapon. Each update_frame syncs attack speed from GM. It throws
 * the current weapon once per cycle at attack_frame and starts a new cycle when the animation's
 * scaled length has passed. die stops the loop. revive plays the revive animation and resumes
 * attacking through the invoker.
 */
using UnityEngine;

public class Wolf : CustomBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] Transform weapon;
    [SerializeField] ParticleSystem revive_glow;
    [SerializeField] ParticleSystem death_glow;
    [SerializeField] AudioSet revive_snd;
    [SerializeField] AudioSet death_snd;
    public Transform right_hand;
    [SerializeField] float revive_frames;
    [SerializeField] float attack_frames_count;
    [SerializeField] float attack_frame;
    [SerializeField] SpriteRenderer hand_weapon;
    [SerializeField] SpriteRenderer belt_weapon_1;
    [SerializeField] SpriteRenderer belt_weapon_2;
    /// <summary>
    /// Frame counts are divided by 60, so an attack_frames_count of 30 gives a 0.5 s animation.
    /// </summary>
    const float anim_samples = 60f;

    #region cached values
    float attack_speed;
    int attack_hash;
    int death_hash;
    int revive_hash;
    int attack_speed_hash;
    float attack_animaiton_time;
    float attack_time;
    Invoker invoker;
    bool is_attacking;
    float attack_anim_started;
    bool attack_performed;
    public bool is_dead;
    #endregion cached values
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // subbed makes sure the handler is removed only if init actually added it.
        if (subbed)
        {
            GM.data.inventory.on_slot_changed.remove(on_slot_changed);
            subbed = false;
        }
    }

    bool subbed;
    /// <summary>
    /// init must run before update_frame, because invoker is created here and update_frame uses it
    /// straight away.
    /// </summary>
    public void init()
    {
        invoker = new Invoker();
        GM.data.inventory.on_slot_changed.add(on_slot_changed);
        subbed = true;
        attack_hash = Animator.StringToHash("attack");
        death_hash = Animator.StringToHash("death");
        revive_hash = Animator.StringToHash("revive");
        attack_speed_hash = Animator.StringToHash("attack_speed");
        attack_animaiton_time = attack_frames_count / anim_samples;
        attack_time = attack_frame / anim_samples;
        is_dead = false;
        start_attack();
        Core.Updater.add(this);
        // Calling the handler directly equips whatever already sits in the weapon slot.
        on_slot_changed(InventorySave.weapon_slot);
    }

    void start_attack()
    {
        restart_attack(timeline.time);
    }

    void restart_attack(float start_time)
    {
        is_attacking = true;
        attack_performed = false;
        attack_anim_started = start_time;
        // The normalized start time is the time elapsed since start_time divided by the clip
        // length. When update_frame restarts at end_time, the overshoot carries over: ending at
        // 10.0 while the frame is at 10.02, with a 0.5 s clip, starts playback at 0.04.
        animator.Play(attack_hash, 0, (timeline.time - attack_anim_started) / attack_animaiton_time);
    }

    void set_attack_speed(float value)
    {
        // The animator parameter is written only when the value changes.
        if (attack_speed != value)
        {
            attack_speed = value;
            animator.SetFloat(attack_speed_hash, value);
        }
    }

    public override void update_frame()
    {
        invoker.update();
        set_attack_speed((float)GM.get_attack_speed());

        if (is_attacking && !is_dead)
        {
            float cur_time = timeline.time;
            // Both times shrink with attack speed. With a 0.5 s clip, a 0.2 s attack frame and
            // speed 2, the throw happens 0.1 s after start and the cycle ends at 0.25 s.
            float end_time = attack_anim_started + attack_animaiton_time / attack_speed;
            float performe_time = attack_anim_started + (attack_time / attack_speed);

            // attack_performed limits each cycle to a single throw.
            if (!attack_performed && cur_time > performe_time)
            {
                attack_performed = true;
                use_weapon();
            }


            if (cur_time > end_time)
            {
                // Restarting from end_time rather than cur_time keeps the cycles on schedule
                // instead of drifting by each frame's overshoot.
                restart_attack(end_time);
            }
        }
    }

    public override void on_pause()
    {
        // The animator freezes while the timeline is paused.
        animator.speed = timeline.is_paused ? 0 : 1;
    }

    public void die()
    {
        is_dead = true;
        is_attacking = false;
        GM.sounds.play(death_snd);
        animator.Play(death_hash, 0, 0f);
        death_glow.gameObject.SetActive(true);
        // Clearing drops a pending on_revice, so a death during the revive animation is not
        // undone.
        invoker.clear();
    }

    void on_revice()
    {
        is_dead = false;
        start_attack();
    }

    public void revive()
    {
        is_attacking = false;
        GM.sounds.play(revive_snd);
        animator.Play(revive_hash, 0, 0f);
        revive_glow.gameObject.SetActive(true);
        invoker.clear();
        // on_revice is queued with the revive animation's length in seconds; it clears is_dead and
        // restarts the attack loop.
        invoker.add(new InvokeMethod(revive_frames / anim_samples, on_revice));
    }

    void use_weapon()
    {
        if (GM.current_weapon != null)
        {
            // The throw starts from the weapon transform's world position and rotation.
            GM.current_weapon.throw_weapon(weapon.position, weapon.eulerAngles);
        }
    }

    void on_slot_changed(int slot)
    {
        // Changes to other slots are ignored.
        if (slot == InventorySave.weapon_slot)
        {
            Equipment weapon_equipment = GM.data.inventory.get_slot_item(InventorySave.weapon_slot);

            if (weapon_equipment != null)
            {
                equip_weapon(weapon_equipment.model.get_weapon_model());
            }
            else
            {
                equip_weapon(null);
            }
        }
    }

    public void equip_weapon(WeaponModel weapon)
    {
        // Removes the first child of each of the three mounts, so equipping replaces the previous
        // model. A null weapon shows the default sprites again.
        clear_weapon(hand_weapon.transform);
        clear_weapon(belt_weapon_1.transform);
        clear_weapon(belt_weapon_2.transform);

        if (weapon != null)
        {
            hand_weapon.enabled = false;
            belt_weapon_1.enabled = false;
            belt_weapon_2.enabled = false;

            GameObject wolf_model = weapon.get_on_wolf_weapon();
            set_weapon_object(hand_weapon.transform, wolf_model);
            set_weapon_object(belt_weapon_1.transform, wolf_model);
            set_weapon_object(belt_weapon_2.transform, wolf_model);
        }
        else
        {
            hand_weapon.enabled = true;
            belt_weapon_1.enabled = true;
            belt_weapon_2.enabled = true;
        }
    }
    void set_weapon_object(Transform parent, GameObject prefab)
    {
        // Local position, rotation and scale are reset so the model sits exactly on its mount.
        GameObject w_obj = Instantiate(prefab, parent);
        w_obj.transform.localPosition = Vector3.zero;
        w_obj.transform.localEulerAngles = Vector3.zero;
        w_obj.transform.localScale = Vector3.one;
    }

    void clear_weapon(Transform t)
    {
        if (t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }
}
