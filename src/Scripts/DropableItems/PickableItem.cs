/*
 * Base for items that are collected once. Picking plays pickup_snd, disables the collider, marks
 * is_picked and starts removal, after which update_frame no longer moves or times the item.
 */
using UnityEngine;

public class PickableItem : DropableItem {
	public bool is_picked { get; protected set; }
	public override bool interactable => !is_picked && !is_moving && !is_removed;

	[SerializeField] protected Animator anim = null;
	[SerializeField] AudioSet pickup_snd = null;

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);
		// Reset so that a reused instance can be picked again.
		is_picked = false;
	}

	public override void update_frame () {
		if (!is_picked) {
			base.update_frame();
		}
	}

	public override void interact () {
		if (!interactable) return;
		GM.sounds.play(pickup_snd);
		shape.enabled = false;
		is_picked = true;
		prepare_remove();
	}
}
