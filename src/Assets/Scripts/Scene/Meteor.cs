/*
 * Drops a pooled meteor along a ballistic arc from start to end. Matan supplies the initial
 * velocity that reaches the end point under the serialized acceleration in the given time. Each
 * frame it raycasts from the previous position to the new one against the enemy mask, so a monster
 * crossed between frames is still hit. The meteor explodes on the first hit, when its time runs
 * out, or when it falls below ground level. It then deals area damage and returns to the pool
 * after the boom effect ends.
 */
using UnityEngine;

public class Meteor : CustomBehaviour {
    [SerializeField] private GameObject view = null;
    [SerializeField] private ParticleSystem boom = null;
    [SerializeField] private AudioSet boom_snd = null;

    [SerializeField] private float explostion_radius = 0;
    [SerializeField] private Vector3 acceleration = new Vector3();

    private Vector3 position;
    private Vector3 start_point;
    private Vector3 end_point;
    private float elapsed_time;
    private bool is_active;
    private bool is_stopped;

    private float time;
    private Damage damage;
    private Vector3 start_velocity;

    private PersistantPool<Meteor> pool;

    public void launch( Vector3 start, Vector3 end, Damage damage, float time ) {
        if ( pool == null )
            pool = new PersistantPool<Meteor>( this, 0, p => p.pool = pool );

        var item = pool.pop();

        item.time               = time;
        item.position           = start;
        item.start_point        = start;
        item.end_point          = end;
        item.transform.position = start;
        item.elapsed_time       = 0;
        item.is_active          = true;
        item.is_stopped         = false;
        item.start_velocity     = Matan.calculate_v0( end, acceleration, start, time );
        item.damage             = damage;
        item.gameObject.SetActive( true );
        item.view.SetActive( true );
        item.boom.gameObject.SetActive( false );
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

        // Clamping keeps elapsed_time within 0 to time, so the trajectory never goes past the
        // computed end.
        elapsed_time = Mathf.Clamp( elapsed_time + timeline.delta_time, 0, time );

        var new_position = Matan.calculate_trajectory( start_point, start_velocity, acceleration, elapsed_time );
        var length = new_position - position;
        var hit = Physics2D.Raycast( position, length, length.magnitude, GameParams.instance.enemy_mask );

        if ( hit.collider != null ) {
            position = hit.point;
            explode();
        } else {
            position = new_position;
        }

        // is_stopped is checked so a meteor that already exploded on a hit this frame does not
        // explode again; otherwise it snaps to end_point before exploding.
        if ( !is_stopped && ( elapsed_time >= time || position.y < GM.scene.ground_min ) ) {
            position = end_point;
            explode();
        }

        transform.position = position;
    }

    public virtual void explode() {
        is_stopped = true;
        view.SetActive( false );

        GM.scene.aoe.aoe_damage( position, explostion_radius, damage );

        GM.sounds.play( boom_snd );
        if ( boom != null ) {
            boom.gameObject.SetActive( true );
            boom.Play();
            // remove is invoked by name after the particle duration, so the blast plays out before
            // the object is hidden.
            Invoke( "remove", boom.main.duration );
        } else {
            remove();
        }
    }

    public void remove() {
        // CancelInvoke drops any pending delayed remove, so the item is not pushed to the pool a
        // second time later.
        CancelInvoke();
        is_active = false;
        gameObject.SetActive( false );
        pool.push( this );
    }

    public void clear_pool() {
        if ( pool != null ) {
            pool.clear();
        }
    }

    private void OnDrawGizmosSelected() {
        GizmoUtils.draw_circle( transform.position, explostion_radius, Color.yellow, 64 );
    }
}
