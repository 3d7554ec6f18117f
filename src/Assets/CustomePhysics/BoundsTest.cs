/*
 * Editor gizmo check that draws the bounds of two assigned 2D box colliders, yellow when
 * Matan.overlap reports them overlapping and red otherwise.
 */
using UnityEngine;

public class BoundsTest : MonoBehaviour {
	[SerializeField] BoxCollider2D box = null;
	[SerializeField] BoxCollider2D other = null;

	void OnDrawGizmos () {
		if (box == null || other == null) return;

		var tb = box.bounds;
		var ob = other.bounds;

		Gizmos.color = Matan.overlap(tb, ob) ? Color.yellow : Color.red;
		Gizmos.DrawWireCube(tb.center, tb.size);
		Gizmos.DrawWireCube(ob.center, ob.size);
	}
}
