/*
 * A straight-flying projectile that pierces up to info.art plus one monsters, hitting each
 * collider at most once by instance ID, raycasting each frame along the distance it will travel;
 * it finishes when out of hits or out of the scene bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DaggerProjectile : RBProjectile
{
	private const int max_hits = 5;

	private int hits_left;

	/// <summary>
	/// The result buffer is static and holds at most five hits, so at most five colliders are seen
	/// per frame.
	/// </summary>
	private static readonly RaycastHit2D[] hit_result = new RaycastHit2D[max_hits];
	private readonly HashSet<int> ignore = new HashSet<int>();

	protected override void reassemble(BasicAttackInfo info)
	{
		base.reassemble(info);

		// With art 2 the dagger damages three distinct monsters before finishing.
		hits_left = info.art + 1;
		ignore.Clear();
	}

	protected override void move()
	{
		float mag = speed * timeline.delta_time;

		int hit_count = Physics2D.RaycastNonAlloc(position, direction, hit_result, mag, (int)GM.parameters.enemy_mask);

		for(int i = 0; i < hit_count; ++i)
		{
			var result = hit_result[i];

			var id = result.collider.GetInstanceID();

			if(!ignore.Contains(id))
	        {
				var monster = result.collider.gameObject.GetComponent<Monster>();

				if(monster != null)
				{
					GM.weapon_hit(position, damage, monster);

					ignore.Add(id);

					hits_left--;

					if(hits_left <= 0)
					{
						finish();
						break;
                    }
				}
			}
		}

		if(is_active)
		{
			position += direction * mag;
		}

		if(!Matan.point_in(GM.scene.bounds, position))
		{
			GM.weapon_miss();
			finish();
		}

		transform.position = position;
	}
}
