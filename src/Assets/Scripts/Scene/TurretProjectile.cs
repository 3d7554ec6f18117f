/*
 * Fires a pooled straight projectile from this object's position toward a target point, raycasting
 * ahead each frame by the distance it covers. A Monster that is hit takes the damage directly. Any
 * hit ends the flight, and leaving the scene bounds counts as a miss through GM.weapon_miss. The
 * pool callback puts each item under this object's parent, copies its scale and hides it.
 */
using UnityEngine;

public class TurretProjectile : CustomBehaviour {
    [SerializeField] private float speed = 0;
    [SerializeField] private float angle_offset = 0;

    protected bool is_active;
    protected Vector3 position;
    protected Vector3 direction;
    protected Damage damage;

    protected Pool<TurretProjectile> pool;

    public void launch(Vector3 target_point, Damage damage) {
        if ( pool == null )
            pool = new Pool<TurretProjectile>( this, 0, p => {
                p.pool = pool;
                p.transform.SetParent( transform.parent );
                p.transform.localScale = transform.localScale;
				p.gameObject.SetActive( false );
            } );

        var item = pool.pop();
        if ( item != null ) {
            var p_1 = transform.position;

            item.damage = damage;

            var direction = target_point - p_1;
            direction.z = 0;
            direction = direction.normalized;
            // The angle is taken before the zero-direction fallback, so a target at the launch
            // point gives angle 0, which matches the +x fallback direction.
            var angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg;
            if (direction.x == 0 && direction.y == 0) {
                direction.x = 1;
			}

            item.direction = direction;
            item.position = p_1;
            item.transform.position = p_1;
            // angle_offset is added to the sprite rotation only; movement still uses direction.
            item.transform.eulerAngles = new Vector3( 0, 0, angle + angle_offset );
            item.gameObject.SetActive( true );
            item.is_active = true;
        }
    }

    #region virtual functions
    public override void update_frame() {
        if ( !is_active )
            return;

        move();
    }
    #endregion

    protected virtual void move() {
        var length = speed * timeline.delta_time;
        var hit = Physics2D.Raycast( position, direction, length, GameParams.instance.enemy_mask );

        if ( hit.collider != null ) {
            position = hit.point;
            var monster = hit.collider.gameObject.GetComponent<Monster>();
            if ( monster != null ) {
                monster.take_damage( damage );
            }
            finish();
        } else {
            position += direction * length;
        }

        // is_active skips the bounds check for a projectile that already finished on a hit this
        // frame.
        if ( is_active && !Matan.point_in( GM.scene.bounds, position ) ) {
            GM.weapon_miss();
            finish();
        }

        transform.position = position;
    }

    protected virtual void finish() {
        is_active = false;
        gameObject.SetActive( false );
        pool.push( this );
    }

    public void clear() {
        if ( pool != null ) {
            pool.clear();
        }
    }
}
