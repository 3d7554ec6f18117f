/*
 * Shoots a pooled straight-line projectile that raycasts ahead each frame by the distance it
 * covers. A hit on a Monster is reported to GM.weapon_hit, and leaving the scene bounds is
 * reported to GM.weapon_miss. launch pops an item and calls init to set direction, speed and
 * transform. It then calls reassemble, which subclasses override to apply attack upgrades from
 * BasicAttackInfo. An optional rotation spins the sprite without changing the flight direction.
 */
using UnityEngine;

public class RBProjectile : CustomBehaviour {
    [SerializeField] private float rotation = 0;

    protected bool is_active;
    protected float angle;
    protected float speed;
    protected Vector3 position;
    protected Vector3 direction;
    protected Damage damage;
	protected Vector3 start, end;

    protected PersistantPool<RBProjectile> pool;

    public void launch( Vector3 point, Vector3 target_point, Damage damage, float base_speed, BasicAttackInfo info ) {
        if ( pool == null )
            pool = new PersistantPool<RBProjectile>( this, 0, p => {
				p.pool = pool;
				// Items passed to the pool callback are deactivated, so they stay hidden until
				// init activates them.
				p.gameObject.SetActive( false );
			} );

        var item = pool.pop();
        if ( item != null ) {
            item.init( point, target_point, damage, base_speed );
            item.reassemble( info );
        }
    }

    public void init( Vector2 start, Vector2 end, Damage damage, float speed ) {
        this.speed = speed;
        this.damage = damage;
		this.start = start;
		this.end = end;

        var direction = ( Vector3 )( end - start );
        direction.z = 0;
        direction = direction.normalized;

        // When start equals end, the normalized direction is zero; falling back to +x keeps the
        // projectile moving.
        if (direction.x == 0 && direction.y == 0) {
            direction.x = 1;
		}

        this.direction = direction;
        angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg;

        transform.eulerAngles = new Vector3( 0, 0, angle );
        is_active = true;

        position = start;
        transform.position = start;
        gameObject.SetActive( true );
    }

    protected virtual void reassemble( BasicAttackInfo info ) {
        // The attack info's speed is added on top of the base speed given to launch; for example,
        // a base of 10 plus 2 gives 12.
        speed += info.speed;
    }

    public void set_speed( float speed ) {
        this.speed = speed;
    }

    #region virtual functions
    public override void update_frame() {
        if ( !is_active )
            return;

        move();

        if ( rotation != 0f ) {
            angle += rotation * timeline.delta_time;
            transform.eulerAngles = new Vector3( 0, 0, angle );
        }
    }
    #endregion

    protected virtual void move() {
        var length = speed * timeline.delta_time;
        var hit = Physics2D.Raycast( position, direction, length, GameParams.instance.enemy_mask );

        if ( hit.collider != null ) {
            position = hit.point;
            var monster = hit.collider.gameObject.GetComponent<Monster>();
            if ( monster != null ) {
                GM.weapon_hit( position, damage, monster );
            } else {
                Debug.LogError( "hit collider with no monster " + hit.collider.name );
            }
            finish();
        } else {
            position += direction * length;
        }

        // is_active is checked so a projectile already finished by a hit this frame is not also
        // reported as a miss.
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
