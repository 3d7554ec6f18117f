/*
 * Base unit simulation, driven through update_frame. Each frame runs the invoker's scheduled calls
 * and the damage over time, then ticks the attack and stagger cooldowns. Next comes the current
 * action delegate, unless the unit is stunned. Finally a simple kinematic move with gravity lands
 * the unit on its own ground line, and the result is written to the transform. Subclasses hook in
 * through virtual idle, find_target, on_reach_target, attact_hero, perform_attack, on_grounded and
 * kill. spawn must run first, because it sets hp, speed, sorting, attack distance and the starting
 * action. Damage goes through take_damage, kill, ensure_death and remove. on_unit_dead reports
 * true for deaths and false for silent removal.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Unit : CustomBehaviour
{
    protected const string STAGGER_ANIM = "stagger";
    protected const string FALL_ANIM = "fall";
    protected const string DEATH_ANIM = "death";
    protected const string MOVE_ANIM = "move";
    protected const string STAY_ANIM = "stay";
    protected const string ATTACK_ANIM = "attack";

    /// <summary>
    /// Default for death_time, the delay ensure_death waits before destroying the object.
    /// </summary>
    protected const float mandatory_death_time = 1f;

    public MonsterInfo info;

    [SerializeField] Animator anim;
    [SerializeField] UnityEngine.Rendering.SortingGroup sorting;
    [SerializeField] protected BoxCollider2D box;
    [SerializeField] Vector2 speed_range;
    [SerializeField] bool flip_horizontaly;
    [SerializeField] bool is_flying;
    [SerializeField] protected Vector2 attack_range;
    [SerializeField] float[] attacks_time;
    [SerializeField] protected ManualCooldown attack_cd;
    [SerializeField] ManualCooldown stagger;
    [SerializeField] protected AudioSet attack_snd;
    [SerializeField] AudioSet death_snd;
    [SerializeField] float death_time = mandatory_death_time;
    [SerializeField] float thikness = 0.1f;
    [SerializeField] protected bool is_boss;
    [SerializeField] double hp_ratio = 1;
    [SerializeField] protected float monster_damage = 1;
    /// <summary>
    /// Position in attacks_time of the next hit in the current attack chain.
    /// </summary>
    int attack_index;

    /// <summary>
    /// Shared with subclasses for timed callbacks; kill and remove clear it so pending attacks or
    /// removals do not fire afterwards.
    /// </summary>
    protected readonly Invoker invoker = new Invoker();
    /// <summary>
    /// Rolled at spawn inside attack_range, plus half the collider width.
    /// </summary>
    protected float attack_distance;
    protected double max_hp;

    protected double hp;
    protected bool is_immune;

    /// <summary>
    /// Only the x of the target is used when walking.
    /// </summary>
    protected Vector3 move_point;

    /// <summary>
    /// Falling stops at this y; it is set to the spawn height.
    /// </summary>
    protected float ground_level;

    protected float speed;
    /// <summary>
    /// position is the authoritative location. update_frame copies it to transform.position every
    /// frame, so moving the transform directly is overwritten.
    /// </summary>
    [HideInInspector] public Vector3 position;

    protected Vector3 velocity;

    protected bool is_grounded;

    protected bool lock_movement;

    /// <summary>
    /// The struct lives in this field and its methods are called on the field itself, so updates to
    /// last_tick stick; a local copy would lose them.
    /// </summary>
    protected Dot dot;
    /// <summary>
    /// Seconds of stun left. It counts down only while stagger is ready.
    /// </summary>
    protected float stun;

    protected bool slow_immunity;
    protected bool stun_immunity;

    /// <summary>
    /// Speed multiplier, where 1 means full speed; reduce_speed keeps the lowest value given.
    /// </summary>
    float slow;
    [SerializeField] Vector3 aim_offset = new Vector2(0,0.3f);
    [SerializeField] Vector3 health_offset = new Vector2(0, 0.6f);
    /// <summary>
    /// Starts at 0, so the first flip call always applies.
    /// </summary>
    float look_direction;

    public bool mouse_in;
    public readonly EventDispatcher<Unit, bool> on_unit_dead = new EventDispatcher<Unit, bool>();

    Action current_action;
    /// <summary>
    /// Multiplier applied to every incoming hit's value in take_damage.
    /// </summary>
    public readonly MutableDouble incoming_damage = new MutableDouble(1);

    public static bool is_interactable(Unit unit)
    {
        // True only for a unit that exists, is alive, has hp above zero and stands inside the
        // scene bounds.
        return unit != null && !unit.is_dead && unit.hp > 0 && Matan.point_in(GM.scene.bounds, unit.position);
    }
    public bool monster_is_boss => is_boss;

    private bool is_active = true;
    
    public bool is_dead { get; protected set; }

    /// <summary>
    /// For example, 25 hp of 100 gives 0.25.
    /// </summary>
    public float normalized_hp => (float) (hp / max_hp);

    public bool in_scene_bounds => Matan.point_in(GM.scene.bounds, position);

    public bool flying_monster => is_flying;

    #region getters

    public double get_hp()
    {
        return hp;
    }

    public double get_hp_ratio()
    {
        return hp_ratio;
    }

    public double get_damage()
    {
        return monster_damage;
    }
    #endregion
    public override void on_pause()
    {
        anim.speed = timeline.is_paused ? 0 : 1;
        if (!is_dead)
        {
            // The collider follows the pause state only while alive, since dead units keep it off.
            box.enabled = !timeline.is_paused;
        }
    }

    /// <summary>
    /// Sets the unit up as a static UI preview inside demo_box. is_active = false makes
    /// update_frame return at once. The unit is only ever shrunk to fit: scale 1, box height 2 and
    /// monster height 4 give new_scale 0.5, while a smaller monster keeps its scale. Afterwards the
    /// pivot is placed so the bottom of the monster bounds rests on the box bottom, centred in x.
    /// </summary>
    public void show_as_demo(Bounds demo_box)
    {
        is_active = false;
        play_animation(MOVE_ANIM);
        sorting.sortingLayerName = "ui";
        sorting.sortingOrder = 200;
        position = demo_box.center;
        transform.position = position;
        var monster_info = GetComponent<MonsterInfo>();

        var monster_box = monster_info.bounds;
        float monster_height = monster_box.size.y;
        float new_scale = transform.localScale.x * demo_box.size.y / monster_height;
        if (new_scale < 1)
        {
            // The x sign follows flip_horizontaly, the same way flip does.
            transform.localScale = new Vector3(flip_horizontaly ? new_scale : -new_scale, new_scale, new_scale);
            monster_height *= new_scale;
        }


        Vector2 monster_bottom = new Vector3(demo_box.center.x, demo_box.min.y);
        Vector2 monster_center = new Vector2(monster_box.center.x, monster_box.min.y);
        // offset.y is the distance from the pivot down to the bottom of the bounds.
        Vector2 offset = position - (Vector3) monster_center;
        position = new Vector2(monster_bottom.x, monster_bottom.y + offset.y);
        set_position(position);
        box.enabled = false;
    }

    public void set_position(Vector3 point)
    {
        position = point;
        transform.position = position;
    }

    public Vector3 get_hp_bar_point()
    {
        return position + health_offset;
    }

    public virtual Vector3 get_aim_point(float time = 0)
    {
        return position + aim_offset + velocity * time;
    }


    public virtual void spawn(Vector3 spawn_point)
    {
        // Speed is rolled anew on every spawn, anywhere between speed_range.x and speed_range.y.
        speed = Mathf.Lerp(speed_range.x, speed_range.y, Random.value);
        is_grounded = false;
        ground_level = spawn_point.y;
        sorting.sortingOrder = GM.scene.get_sorting_order(ground_level);
        // Higher sorting orders get a more negative z. Order 120 gives z = -0.012, keeping depth
        // consistent with sprite sorting.
        spawn_point.z = -sorting.sortingOrder * 0.0001f;
        position = spawn_point;
        // extents.x is half the collider width in world units, so the range is measured from the
        // collider edge rather than the pivot.
        attack_distance = Random.Range(attack_range.x, attack_range.y) + box.bounds.extents.x;
        // Max hp comes from the current level's base value scaled by hp_ratio.
        max_hp = Numbers.monster_hp(GM.data.level.get_value()) * hp_ratio;
        hp = max_hp;
        attack_cd.reset();
        stagger.reset();
        is_dead = false;
        is_immune = false;
        slow = 1;
        mouse_in = false;
        // The action chain restarts from idle, which subclasses use to choose their first real
        // action.
        set_action(idle);
        transform.position = position;
    }

    protected void play_animation(string animation_name)
    {
        anim.Play(animation_name, 0, 0);
    }

    protected void set_action(Action action)
    {
        current_action = action;
    }

    /// <summary>
    /// direction is expected to be ±1. flip_horizontaly inverts the result for sprites drawn facing
    /// the other way.
    /// </summary>
    protected void flip(float direction)
    {
        if (look_direction != direction)
        {
            look_direction = direction;
            Vector3 ls = transform.localScale;
            ls.x = Mathf.Abs(ls.x) * direction;
            if (flip_horizontaly)
            {
                ls.x = -ls.x;
            }
            transform.localScale = ls;
        }
    }

    public override void update_frame()
    {
        if (!is_active)
        {
            return;
        }
        // A dead unit never keeps an enabled collider, even if something re-enabled it.
        if (is_dead && box.enabled)
        {
            box.enabled = false;
        }

        // Scheduled calls run before the action, so an attack hit or a removal fires before this
        // frame's logic.
        invoker.update();

        if (!is_dead)
        {
            dot.apply_to(this, timeline.time);
        }

        attack_cd.update(timeline.delta_time);
        stagger.update(timeline.delta_time);

        // While stagger is not ready, neither the action nor the movement runs, so the unit
        // freezes in place.
        if (stagger.is_ready)
        {
            if (stun <= 0 || stun_immunity)
            {
                current_action?.Invoke();
            }
            else
            {
                // A stunned unit loses horizontal speed but still moves, so it keeps falling if
                // airborne.
                velocity.x = 0;
                stun -= timeline.delta_time;
            }

            if (!lock_movement)
            {
                move();
            }
        }

        anim.SetBool("is_moving", velocity.x != 0);
        transform.position = position;

        // Units beyond ±16 on x are removed silently, which dispatches on_unit_dead with false.
        if (position.x < -16 || position.x > 16)
        {
            remove_silent();
        }
    }

    protected virtual void idle()
    {
    }


    protected virtual void on_grounded()
    {
        if (!is_dead)
        {
            play_animation(STAY_ANIM);
        }
    }

    /// <summary>
    /// The whole velocity is replaced by force. is_grounded is cleared so move applies gravity
    /// until the unit lands on ground_level.
    /// </summary>
    public void jump(Vector3 force)
    {
        velocity = force;
        is_grounded = false;
        set_action(idle);
        if (!is_dead)
        {
            play_animation(FALL_ANIM);
        }
    }

    /// <summary>
    /// The unit falls from the new point toward its unchanged ground_level.
    /// </summary>
    public void teleport(Vector3 point)
    {
        velocity = Vector3.zero;
        is_grounded = false;
        set_action(idle);
        position = point;
        transform.position = point;
        if (!is_dead)
        {
            play_animation(FALL_ANIM);
        }
    }

    /// <summary>
    /// Gravity is added to velocity first, then velocity moves the position, both scaled by the
    /// timeline's delta time. Crossing below ground_level snaps the unit to it and calls
    /// on_grounded once per landing. A grounded unit that ends up above the line becomes airborne
    /// again. A dead unit on the ground stops completely.
    /// </summary>
    protected virtual void move()
    {
        if (!is_grounded)
        {
            velocity.y += Physics2D.gravity.y * timeline.delta_time;
        }

        position += velocity * timeline.delta_time;

        if (!is_grounded)
        {
            if (position.y < ground_level)
            {
                position.y = ground_level;
                velocity.y = 0;
                is_grounded = true;
                on_grounded();
            }
        }
        else
        {
            if (position.y > ground_level)
            {
                is_grounded = false;
            }
        }

        if (is_grounded && is_dead)
        {
            velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Walks only while the gap exceeds one frame's step plus attack_distance. A gap of 3, speed 2,
    /// delta 0.02 and attack_distance 1 give 3 &gt; 1.04, so the unit walks. Otherwise it stops and
    /// on_reach_target runs. Walking speed is scaled by slow and by GM's global monster speed
    /// modifier.
    /// </summary>
    protected virtual void find_target()
    {
        if (is_grounded && !is_dead)
        {
            float distatnce = move_point.x - position.x;
            float move_distance = speed * timeline.delta_time;

            if (Mathf.Abs(distatnce) > Mathf.Abs(move_distance) + attack_distance)
            {
                float direction = Mathf.Sign(distatnce);
                velocity.x = direction * speed * slow * GM.get_monster_speed_mod();
            }
            else
            {
                velocity = Vector3.zero;
                on_reach_target();
            }
        }
    }

    protected virtual void on_reach_target()
    {
    }

    /// <summary>
    /// Runs every frame as the action, but starts an attack only when attack_cd is ready. It plays
    /// the animation and queues on_attack with the first entry of attacks_time, which must have at
    /// least one element.
    /// </summary>
    protected virtual void attact_hero()
    {
        if (attack_cd.is_ready)
        {
            play_animation(ATTACK_ANIM);
            invoker.add(new PreciseInvokeMethod(attacks_time[0], on_attack, timeline));
            attack_cd.start(0);
        }
    }

    protected virtual void perform_attack()
    {
    }

    /// <summary>
    /// Each call performs one hit and queues the next entry of attacks_time. After the last entry,
    /// attack_index returns to 0 for the next chain.
    /// </summary>
    protected virtual void on_attack(float trigger_time)
    {
        if (!is_dead)
        {
            perform_attack();
            attack_index++;
            if (attack_index < attacks_time.Length)
            {
                invoker.add(new PreciseInvokeMethod(attacks_time[attack_index], on_attack, timeline));
            }
            else
            {
                attack_index = 0;
            }
        }
    }

    /// <summary>
    /// Dead or immune units ignore damage. The hit value is scaled by incoming_damage before the
    /// popup is shown and hp is reduced. Stun keeps the longer of the current and new stun times.
    /// instant_death kills whatever the hp. A killing auto hit on a unit that was at full health
    /// increases GM.one_shot_count. Any hit that leaves the unit alive resets that count to 0.
    /// </summary>
    public virtual void take_damage(Damage dmg)
    {
        if (is_dead || is_immune)
        {
            return;
        }
        dmg.value *= incoming_damage.value;
        float old_hp = normalized_hp;
        if (dmg.critical)
        {
            UI.text.show_critical(position, dmg.value);
        }
        else
        {
            UI.text.show_damage(position, dmg.value);
        }

        stun = Mathf.Max(stun, dmg.stun_time);


        hp -= dmg.value;
        if (hp <= 0 || dmg.instant_death)
        {
            if (old_hp == 1 && dmg.is_auto)
            {
                GM.one_shot_count++;
            }
            kill();
        }
        else 
        {
            GM.one_shot_count = 0;
        }
    }

    /// <summary>
    /// is_dead is set and the action cleared before on_unit_dead is dispatched, so listeners
    /// already see a dead unit. ensure_death drops pending attack callbacks and queues removal with
    /// death_time.
    /// </summary>
    protected virtual void kill()
    {
        velocity.x = 0;
        box.enabled = false;
        is_dead = true;
        current_action = null;
        play_animation(DEATH_ANIM);
        GM.sounds.play(death_snd);
        ensure_death();
        on_unit_dead.dispatch(this, true);
    }

    protected void ensure_death()
    {
        invoker.clear();
        invoker.add(new InvokeMethod(death_time, remove, timeline));
    }

    /// <summary>
    /// For removal without a death: listeners receive false instead of true.
    /// </summary>
    public void remove_silent()
    {
        on_unit_dead.dispatch(this, false);
        remove();
    }

    public void remove()
    {
        invoker.clear();
        Destroy(gameObject);
    }

    /// <summary>
    /// Only grounded units can overlap. The check asks whether a band of thikness around position.y
    /// meets a zone of zone_width around point.y. With y = 1.0, thikness 0.1, point.y = 1.2 and a
    /// zone of 0.2: 1.05 &gt;= 1.1 fails, so there is no overlap.
    /// </summary>
    public bool overlap_depth(Vector3 point, float zone_width)
    {
        if (!is_grounded)
        {
            return false;
        }

        if (position.y < point.y)
        {
            return position.y + thikness / 2 >= point.y - zone_width / 2;
        }
        else
        {
            return position.y - thikness / 2 <= point.y + zone_width / 2;
        }
    }

    /// <summary>
    /// Only a stronger tick replaces the current damage. last_tick = 0 means not started, so a
    /// stronger refresh does not reset an active tick clock.
    /// </summary>
    public void add_dot(double dmg)
    {
        if (dot.tick_damage < dmg)
        {
            dot.tick_damage = dmg;
            if (dot.last_tick == 0)
            {
                dot.last_tick = timeline.time;
            }
        }
    }

    /// <summary>
    /// Negative values are ignored, and the lowest multiplier wins until remove_slow resets it to
    /// 1.
    /// </summary>
    public void reduce_speed(float v)
    {
        if (v >= 0 && !slow_immunity)
        {
            slow = Mathf.Min(slow, v);
        }
    }

    public void remove_slow()
    {
        slow = 1;
    }

    public Bounds get_bounds()
    {
        return box.bounds;
    }
    #region editor sctipting

    private void OnMouseEnter()
    {
        mouse_in = true;
    }

    private void OnMouseExit()
    {
        mouse_in = false;
    }
    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(transform.position + health_offset, 0.1f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position + aim_offset, 0.06f);
        if (!Application.isPlaying)
        {
            return;
        }

        // Only monsters have a move_point worth drawing.
        Monster monster = this as Monster;
        if (monster != null)
        {
            Gizmos.DrawLine(position, move_point);
        }
    }

    void OnValidate()
    {
        if (info == null)
        {
            info = GetComponent<MonsterInfo>();
        }
    }
    #endregion
}
