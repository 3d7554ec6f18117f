/*
 * Finds enemy-mask colliders inside a circle, or inside an unrotated box, using the non-allocating
 * 2D physics queries. It then either damages each hit that carries a Unit or hands the hits back.
 * Every query writes into one 32-slot buffer, which init must create first. Hits beyond 32 are not
 * reported, and each query overwrites the results of the one before.
 */
using Core;
using System.Collections.Generic;
using UnityEngine;


public class AOE : MonoBehaviour {
	private const int result_size = 32;

	private Collider2D[] results = null;

	public void init () {
		results = new Collider2D[result_size];
	}

	public void aoe_damage (Vector3 center, float radius, Damage damage) {
		var count = Physics2D.OverlapCircleNonAlloc(center, radius, results, GameParams.instance.enemy_mask);
		for (int i = 0; i < count; i++) {
			var unit = results[i].gameObject.GetComponent<Unit>();
			if (unit != null) {
				unit.take_damage(damage);
			}
		}
	}

	public AOEResult get_results (Vector3 center, float radius) {
		var count = Physics2D.OverlapCircleNonAlloc(center, radius, results, GameParams.instance.enemy_mask);
		// The returned struct holds the live shared buffer, so read it before this AOE runs
		// another query.
		return new AOEResult(results, count);
	}
	
	public void aoe_damage (Vector3 point, Vector2 size, Damage damage) {
		var count = Physics2D.OverlapBoxNonAlloc(point, size, 0, results, GameParams.instance.enemy_mask);
		for (int i = 0; i < count; i++) {
			var unit = results[i].gameObject.GetComponent<Unit>();
			if (unit != null) {
				unit.take_damage(damage);
			}
		}
	}

	/// <summary>
	/// Unlike the damage methods, this does not skip colliders without a Unit; their GetComponent
	/// result is added to the list as it is.
	/// </summary>
	public void get_units (Vector3 center, float radius, List<Unit> result) {
		var count = Physics2D.OverlapCircleNonAlloc(center, radius, results, GameParams.instance.enemy_mask);
		for (int i = 0; i < count; i++) {
			result.Add(results[i].GetComponent<Unit>());
		}
	}
}

public struct AOEResult {
    public int count;
    public Collider2D[] results;
    public AOEResult(Collider2D[] results, int count) {
        this.results   = results;
        this.count     = count;
    }
}
