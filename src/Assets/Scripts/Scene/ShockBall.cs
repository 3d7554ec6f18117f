/*
 * Spawns a pooled ball that lives until end_time and homes in on the nearest interactable monster
 * within radius. While within attack_radius, at most once per hit_rate cooldown, it slows the
 * target, calls on_hit and plays a sound. When it has no valid target, it searches again every
 * frame. finish stops the main effect, removes the slow from the current target and plays the
 * boom. remove then returns the ball to the pool once the boom's duration has passed.
 */
using UnityEngine;

public class ShockBall : CustomBehaviour {
    [SerializeField] private ParticleSystem main = null;
    [SerializeField] private ParticleSystem boom = null;
	
    [SerializeField] private float radius = 0;
    [SerializeField] private float attack_radius = 0;
    [SerializeField] private float speed = 0;
    [SerializeField] private ManualCooldown hit_rate = null;
    [SerializeField] private AudioSet hit_snd = null;
    [SerializeField] private float slow_value = 0.1f;

    private PersistantPool<ShockBall> pool;

    private float end_time;
    private bool is_active;
    private Vector3 position;
    private Unit target;
    private System.Action<ShockBall, Unit> on_hit;

    public void launch( Vector3 point, float time, System.Action<ShockBall, Unit> on_hit ) {
        if ( pool == null )
            pool = new PersistantPool<ShockBall>( this, 0, p => p.pool = pool );

        var item = pool.pop();
        item.position = point;
        item.on_hit = on_hit;
        item.main.Play();
        item.end_time = timeline.time + time;
        item.is_active = true;
        item.transform.position = point;
        item.gameObject.SetActive( true );
    }

    #region virtual functions
    public override void update_frame() {
        if ( !is_active )
            return;

        // prolong pushes end_time forward, which extends this active phase.
        if ( end_time > timeline.time ) {
            hit_rate.update( timeline.delta_time );
            if ( Unit.is_interactable( target ) ) {
                var direction = target.get_aim_point() - position;
                position += direction.normalized * speed * timeline.delta_time;

                // direction is measured before the position update, so the range check uses the
                // distance at the start of the frame.
                if ( direction.magnitude < attack_radius && hit_rate.is_ready ) {
                    target.reduce_speed( slow_value );
                    on_hit( this, target );
                    GM.sounds.play( hit_snd );
                    hit_rate.start(0);
                }
                transform.position = position;
            } else {
                find_target();
            }
        } else {
            finish();
        }
    }
    #endregion

    public void prolong( float t ) {
        end_time += t;
    }

    public void finish() {
        is_active = false;
        if ( Unit.is_interactable( target ) ) {
            target.remove_slow();
            target = null;
        }

        main.Stop();
        boom.Play();
        // remove is called by name after the boom's duration, so renaming it would leave the ball
        // unreturned.
        Invoke( "remove", boom.main.duration );
    }

    private void find_target() {
        target = null;
        Unit nearest = null;
        var monsters = GM.scene.spawner.get_monsters();
        var p_2 = ( Vector2 )transform.position;
        var min_distance = float.MaxValue;

        for ( int i = 0; i < monsters.Count && target == null; i++ ) {
            var monster = monsters[i];
            if ( Unit.is_interactable( monster ) ) {
                // The radius test uses the aim point while the ranking uses monster.position, so
                // the ball picks the monster closest by position among those whose aim point is
                // within radius.
                if ( ( ( Vector2 )monster.get_aim_point() - p_2 ).magnitude < radius ) {
                    var distance = ( p_2 - ( Vector2 )monster.position ).magnitude;
                    if ( distance < min_distance ) {
                        nearest = monster;
                        min_distance = distance;
                    }
                }
            }
        }
        target = nearest;
    }

    private void remove() {
        if ( Unit.is_interactable( target ) ) {
            target.remove_slow();
            target = null;
        }
        gameObject.SetActive( false );
        pool.push( this );
    }

    public void clear_pool() {
        pool.clear();
    }

    private void OnDrawGizmos() {
        GizmoUtils.draw_circle( transform.position, radius, Color.yellow, 64 );
    }
}
