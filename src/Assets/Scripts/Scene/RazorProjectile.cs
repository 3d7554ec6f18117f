/*
 * Adds extra blades on art upgrades. Art above 0 fires one more projectile rotated 4.5 degrees one
 * way from the main direction, and art above 1 adds another rotated 4.5 degrees the other way. All
 * blades start from the same point with the same damage and speed.
 */
using UnityEngine;

public class RazorProjectile : RBProjectile {
    const float angle = 4.5f * Mathf.Deg2Rad;

    protected override void reassemble(BasicAttackInfo info) {
		base.reassemble(info);
        if ( info.art > 0 ) {
            var p_1 = pool.pop();
            if ( p_1 != null ) {
                var d = ( Vector2 )direction.normalized;
                var r = Matan.rotate_vector( d, -1 * angle );
                p_1.init( start, start + ( Vector3 )r, damage, speed );
            }
        }
        if ( info.art > 1 ) {
            var p_2 = pool.pop();
            if ( p_2 != null ) {
                var d = ( Vector2 )direction.normalized;
                var r = Matan.rotate_vector( d, angle );
                p_2.init( start, start + ( Vector3 )r, damage, speed );
            }
        }
    }
}
