/*
 * Places a pooled patch of fire on the ground that damages units standing in it every 0.5 seconds
 * while it is active. The 2D trigger callbacks collect units whose depth overlaps the fire's
 * scaled width. Each tick drops units that are no longer interactable or no longer overlapping.
 * fade stops the ticks, plays the fade animation and returns the item to the pool after fade_time.
 * In ult mode, a unit leaving the trigger also receives a damage-over-time effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class IgnitionFire : CustomBehaviour {
    [SerializeField] private Animator       animator;
    [SerializeField] private SortingGroup   sorting;
    [SerializeField] private float          fade_time;
    [SerializeField] private float          width;

    private Vector3 position;
    private Bounds bounds;
    private float size;
    private double damage;

    private PersistantPool<IgnitionFire> pool;
    private int ignite_hash;
    private int fade_hash;
    private float scaled_width;
    private bool is_active;
    private bool is_ult;

    private ManualCooldown tick_cd = new ManualCooldown( 0.5f );
    private List<Unit> units = new List<Unit>();

    protected override void Awake() {
        base.Awake();
        ignite_hash = Animator.StringToHash( "ignite" );
        fade_hash = Animator.StringToHash( "fade" );
    }

    public IgnitionFire place( Vector3 point, double dot, float size, bool ult ) {
        if ( pool == null )
            pool = new PersistantPool<IgnitionFire>( this, 0, p => p.pool = pool );

        // The point's y is clamped into the scene's ground range; for example, a y above
        // ground_max is lowered to ground_max.
        point.y = Mathf.Clamp( point.y, GM.scene.ground_min, GM.scene.ground_max );
        var item = pool.pop();
        item.sorting.sortingOrder = GM.scene.get_sorting_order( point.y );
        item.damage = dot;
        item.is_ult = ult;
        // Resetting the cooldown keeps a reused item from carrying over the tick timer from its
        // previous use.
        item.tick_cd.reset();
        item.position = point;
        item.transform.position = point;
        item.set_size( size );
        item.gameObject.SetActive( true );
        item.animator.Play( ignite_hash, 0, 0 );
        item.is_active = true;
        return item;
    }

    public override void update_frame() {
        if ( !is_active )
            return;

        tick_cd.update( timeline.delta_time );

        if ( tick_cd.is_ready ) {
            tick_cd.start(0);
            // Iterating backwards lets RemoveAt drop an entry without skipping the one after it.
            for ( int i = units.Count - 1; i > -1; i-- ) {
                if ( Unit.is_interactable( units[i] ) && units[i].overlap_depth( position, scaled_width ) ) {
                    units[i].take_damage( GM.get_damage( damage, 1, 0 ) );
                } else {
                    units.RemoveAt( i );
                }
            }
        }
    }

    public void fade() {
        is_active = false;
        animator.Play( fade_hash, 0, 0 );
        // remove is called by name through Invoke, so renaming that method would leave the fire
        // unreturned without any compile error.
        Invoke( "remove", fade_time );
    }

    public override void on_pause() {
        animator.speed = timeline.is_paused ? 0 : 1;
    }

    private void OnTriggerEnter2D( Collider2D other ) {
        var unit = other.GetComponent<Unit>();
        if ( Unit.is_interactable( unit ) && unit.overlap_depth( transform.position, scaled_width ) ) {
            units.Add( unit );
        }
    }

    private void OnTriggerExit2D( Collider2D other ) {
        var unit = other.GetComponent<Unit>();
        if ( Unit.is_interactable( unit ) ) {
            units.Remove( unit );
            // Units that are interactable when they leave the trigger are dropped from the list;
            // in ult mode they also keep burning through add_dot.
            if ( is_ult )
                unit.add_dot( damage );
        }
    }

    private void set_size( float size ) {
        // Scale and scaled_width are recomputed only when the size changes; for example, width 2
        // and size 1.5 give scaled_width 3.
        if ( this.size != size ) {
            this.size = size;
            transform.localScale = new Vector3( size, size, 1 );
            scaled_width = width * size;
        }
    }

    public void remove() {
        gameObject.SetActive( false );
        pool.push( this );
    }

    public void clear_pool() {
        if ( pool != null ) {
            pool.clear();
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.magenta;

        var x = 1;
        var p = transform.position;
        Gizmos.DrawLine( new Vector3( p.x - x, transform.position.y + width / 2, 0 ), new Vector3(p.x + x, transform.position.y + width / 2, 0) );
        Gizmos.DrawLine( new Vector3( p.x - x, transform.position.y - width / 2, 0 ), new Vector3(p.x + x, transform.position.y - width / 2, 0) );
    }
}
