/*
 * Throws a pooled grenade along the arc that ProjectileController computes. When the flight stops,
 * it plays the blast and damages every Monster that the area query finds around the landing point.
 * It then knocks surviving non-boss monsters back and passes the query results to the optional
 * callback. launch is called on the instance that owns the pool; it pops an item, starts its move
 * and resets its visuals. After landing, update_frame waits remove_time seconds of timeline time,
 * then returns the item to the pool or destroys it.
 */
using UnityEngine;

public class Grenade : ProjectileController {
    [SerializeField] private GameObject view = null;
    [SerializeField] private ParticleSystem boom = null;
    [SerializeField] private AudioSet boom_snd = null;

    [SerializeField] private float time = 0;
    [SerializeField] private float explostion_radius = 0;
    [SerializeField] private float remove_time = 0;
    [SerializeField] private float explisive_force = 0;

    private float stop_time;
    private Damage damage;

    private PersistantPool<Grenade> pool;
    private System.Action<AOEResult> on_explode;

    /// <summary>
    /// The damage and callback are stored on the popped item, not on this instance, so each grenade
    /// in flight keeps its own.
    /// </summary>
    public Grenade launch( Vector3 start, Vector3 end, Damage damage, System.Action<AOEResult> on_explode = null ) {
        if ( pool == null )
            pool = new PersistantPool<Grenade>( this, 0, p => p.pool = pool );

        var item = pool.pop();
        item.start_move( start, end, time );
        item.damage = damage;
        item.on_explode = on_explode;

        item.gameObject.SetActive( true );
        item.view.SetActive( true );
        item.boom.gameObject.SetActive( false );
        return item;
    }

    public override void stop() {
        base.stop();
        // stop_time is recorded before explode so that the removal delay in update_frame counts
        // from the moment of landing.
        stop_time = timeline.time;
        explode();
    }

    public void set_knock_force(float f) {
        explisive_force = f;
    }

    public override void update_frame() {
        base.update_frame();
        // Example: with stop_time 10 and remove_time 2, the grenade and its blast effect stay in
        // the scene until timeline time passes 12.
        if ( !is_moving && stop_time + remove_time < timeline.time ) {
            remove();
        }
    }

    public void explode() {
        GM.sounds.play(boom_snd);
        boom.gameObject.SetActive(true);
        boom.Play();
		view.SetActive(false);

        var results = GM.scene.aoe.get_results( end_point, explostion_radius );
        for ( int i = 0; i < results.count; i++ ) {
            var monster = results.results[i].gameObject.GetComponent<Monster>();
            if ( monster != null ) {
                monster.take_damage( damage );
                // Knockback needs a monster that survived the damage and a positive force; bosses
                // are excluded just below.
                bool can_knock = !monster.is_dead && explisive_force > 0;
                if (monster != null && monster.monster_is_boss) {
                    can_knock = false;
				}
				if ( can_knock ) {
                    // The impulse is equal on x and y, so a force of 3 gives (3, 3, 0).
                    monster.jump( new Vector3( 1, 1 ) * explisive_force );
                }
            }
        }

        if ( on_explode != null )
            on_explode( results );
    }

    public void remove() {
        if ( pool != null ) {
            pool.push( this );
            gameObject.SetActive( false );
        } else {
            Destroy( gameObject );
        }
    }

    public void clear_pool() {
        if ( pool != null ) {
            pool.clear();
        }
    }

    private void OnDrawGizmos() {
        GizmoUtils.draw_circle( transform.position, explostion_radius, Color.yellow, 64 );
    }
}
