/*
 * Places a pooled ice blast at a point, where it charges for explosion_time seconds and then
 * damages every interactable unit inside its radius once. The item goes back to the pool when
 * life_time seconds have passed since launch. launch sets all per-use state on the popped item,
 * including the radius passed in, which replaces the serialized one. update_frame runs the two
 * phases using timeline time measured from start_time.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class IceBlast : CustomBehaviour {
    [SerializeField] private SortingGroup       sorting;
    [SerializeField] private ParticleSystem     charge_vfx;
    [SerializeField] private ParticleSystem     explosion_vfx;
    [SerializeField] private AudioSet           blast_sfx;

    [SerializeField] private float              explosion_radius;
    [SerializeField] private float              explosion_time;
    [SerializeField] private float              life_time;

    private Damage dmg;
    private float start_time;
    private bool is_exploded;

    private System.Action<IceBlast> on_explode;

    protected PersistantPool<IceBlast> pool;

    public IceBlast launch( Vector3 point, float radius, Damage dmg, System.Action<IceBlast> on_explode = null ) {
        if ( pool == null )
            pool = new PersistantPool<IceBlast>( this, 0, p => p.pool = pool );

        var item = pool.pop();
        item.explosion_radius   = radius;
        item.dmg                = dmg;
        // Pooled items keep this flag from their previous use, so it must be reset here; otherwise
        // the charge phase would be skipped.
        item.is_exploded        = false;
        item.on_explode         = on_explode;

        item.start_time = timeline.time;
        // The sorting order is derived from the y coordinate so the effect layers against other
        // scene objects at that depth.
        item.sorting.sortingOrder = GM.scene.get_sorting_order( point.y );
        item.transform.position = point;
        item.charge_vfx.gameObject.SetActive( true );
        item.explosion_vfx.gameObject.SetActive( false );

        item.gameObject.SetActive( true );
        return item;
    }

    private void explode() {
        is_exploded = true;

        GM.sounds.play( blast_sfx );
        charge_vfx.gameObject.SetActive( false );
        explosion_vfx.gameObject.SetActive( true );

        var results = GM.scene.aoe.get_results( transform.position, explosion_radius );
        for ( int i = 0; i < results.count; i++ ) {
            var item = results.results[i].gameObject.GetComponent<Unit>();
            if ( Unit.is_interactable( item ) ) {
                item.take_damage( dmg );
            }
        }

        if ( on_explode != null )
            on_explode( this );
    }

    public override void update_frame() {
        if ( !is_exploded ) {
            if ( timeline.time > start_time + explosion_time )
                explode();
        } else if ( timeline.time > start_time + life_time ) {
            remove();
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
        GizmoUtils.draw_circle( transform.position, explosion_radius, Color.yellow, 64 );
    }
}
