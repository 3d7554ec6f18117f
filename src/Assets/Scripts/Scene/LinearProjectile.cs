/*
 * Flies a pooled projectile in a straight line from this object's position to an end point at
 * constant speed, spinning as it goes. init must be called before launch because it creates the
 * pool and reparents each item under the given transform. When the flight time runs out, the
 * projectile either calls GM.hit_hero with damage_to_wolf, or calls on_reach_target for an
 * interactable unit, or simply disappears. Dropping below the ground or leaving the scene bounds
 * ends the flight early.
 */
using UnityEngine;

/// <summary>
/// Универсальный класс «Линейный снаряд»
/// </summary>
public class LinearProjectile : CustomBehaviour {
    [SerializeField] private float speed = 0;

    [SerializeField] private float angle_offset = 0;
    [SerializeField] private float spin = 0;

    private float time;
    private Vector3 start_point;
    private Vector3 end_point;
    private Unit unit;
    private float elapsed_time;
    private bool is_active;
    private bool is_stopped;
    private float damage_to_wolf;
    private Pool<LinearProjectile> pool;

    private System.Action<Unit> on_reach_target;

    public void init( Transform parent ) {
        pool = new Pool<LinearProjectile>( this, 0, p => {
            p.pool = pool;
            p.transform.SetParent( parent, true );
        } );
    }

    /// <summary>
    /// Запустить снаряд
    /// </summary>
    /// <param name="end">Точка попадания</param>
    /// <param name="unit">Что будет атаковаться</param>
    /// <param name="damage_to_wolf">Есть значение — наносится урон по волку. 0 — по юниту</param>
    /// <param name="on_reach_target">Событие попадания</param>
    public void launch( Vector3 end, Unit unit, float damage_to_wolf = 0, System.Action<Unit> on_reach_target = null ) {
        var start = transform.position;

        var item = pool.pop();

        var direction = end - start;
        var angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg;

        item.start_point = start;
        item.end_point = end;
        item.unit = unit;
        item.damage_to_wolf = damage_to_wolf;
        item.transform.position = start;
        item.transform.eulerAngles = new Vector3( 0, 0, angle + angle_offset );
        // Flight time is distance divided by speed; for example, a distance of 10 at speed 5 takes
        // 2 seconds.
        item.time = direction.magnitude / speed;
        item.elapsed_time = 0;
        item.is_active = true;
        item.is_stopped = false;
        item.on_reach_target = on_reach_target;
        item.gameObject.SetActive( true );
    }

    #region virtual functions
    public override void update_frame() {
        if ( !is_active )
            return;

        move();
    }
    #endregion

    private void move() {
        if ( is_stopped )
            return;

        var outside = false;

        var angles = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3( 0, 0, angles.z + spin * timeline.delta_time );

        elapsed_time += timeline.delta_time;
        // Clamping elapsed_time to time makes the final lerp land exactly on end_point.
        if ( elapsed_time > time ) {
            elapsed_time = time;
            outside = true;
        }

        // The fraction elapsed_time / time runs from 0 to 1, so the projectile moves linearly
        // along the segment.
        var pos = Vector3.LerpUnclamped( start_point, end_point, elapsed_time / time );

        if ( elapsed_time >= time ) {
            if ( damage_to_wolf != 0 ) {
                GM.hit_hero( unit, damage_to_wolf );
                finish();
            } else if ( Unit.is_interactable( unit ) ) {
                if ( on_reach_target != null )
                    on_reach_target( unit );
                finish();
            } else {
                finish();
            }
        } else if ( pos.y < GM.scene.ground_min || outside || !Matan.point_in( GM.scene.bounds, pos ) ) {
            finish();
            is_stopped = true;
        }

        transform.position = pos;
    }

    private void finish() {
        // The is_active guard keeps a projectile from being pushed into the pool twice.
        if ( is_active ) {
            is_active = false;
            gameObject.SetActive( false );
            pool.push( this );
        }
    }

    public void clear() {
        pool.clear();
    }
}
