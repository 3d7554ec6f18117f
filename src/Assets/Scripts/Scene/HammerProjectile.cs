/*
 * Extends the straight raycast projectile so that, when the attack's art level is positive, a hit
 * on a Monster also damages other interactable units within a radius of the hit point.
 */
using UnityEngine;

public class HammerProjectile : RBProjectile {
    private float radius;
	
	protected override void reassemble(BasicAttackInfo info) {
		base.reassemble(info);
        radius = 0;
        if ( info.art > 0 ) {
            //0.8m(вместо 0.5m), 1.0m(вместо 0.8m), 1.2m(вместо 1.0m).
            radius = 0.8f + ( info.art - 1 ) * 0.2f;
        }
    }

	protected override void move() {
		var length = speed * timeline.delta_time;
		var hit = Physics2D.Raycast( position, direction, length, GameParams.instance.enemy_mask );

        if ( hit.collider != null) {
             var monster = hit.collider.gameObject.GetComponent<Monster>();
            if ( monster != null ) {
                GM.weapon_hit( hit.point, damage, monster );

                if ( radius > 0 ) {
                    var results = GM.scene.aoe.get_results( hit.point, radius );
                    GM.particles.play_hit_aoe( hit.point, radius );

                    for ( int i = 0; i < results.count; i++ ) {
                        var aoe_monster = results.results[i].gameObject.GetComponent<Monster>();
                        // The monster hit directly is skipped because weapon_hit has already dealt
                        // its damage.
                        if ( aoe_monster != monster && Unit.is_interactable( aoe_monster ) ) {
                            aoe_monster.take_damage( damage );
						}
					}
                }
                finish();
            }
		}

		if ( is_active )
			position += direction * length;

		if ( !Matan.point_in( GM.scene.bounds, position ) ) {
			GM.weapon_miss();
			finish();
		}

		transform.position = position;
    }
}
