/*
 * A dropped pickup that adds count units of a ConsumableModel to the inventory. set_model supplies
 * the model, and the drop overload stores count and paints icon and border from it. The item is
 * collected by interact or, with autopick, when its life time ends.
 */
using UnityEngine;

public class ConsumableDrop : DropableItem {
	[SerializeField] bool autopick = true;
	[SerializeField] BoundedIcon icon = null;
	[SerializeField] BoundedIcon border = null;
	[SerializeField] Animator anim = null;
	[SerializeField] float pickup_time = 0;
	[SerializeField] AudioSet pickup_snd = null;
	[SerializeField] ConsumableModel model = null;
	[SerializeField] int count = 0;
	[SerializeField] bool show_text = false;

	bool is_picked = false;
	int pickup_hash = 0;
	int idle_hash = 0;

	public override bool interactable => !is_picked && !is_moving && !is_removed;

	/// <summary>
	/// This is an overload, not an override: only calls made on a ConsumableDrop reference run it.
	/// model must already be set, since its icons are read here.
	/// </summary>
	public void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level, int count = 1) {
		base.drop(bounds, position, velocity, drop_level);
		this.count = count;
		icon.set_icon(model.get_icon(), model.get_border_padding());
		border.set_icon(model.get_border());

		pickup_hash = Animator.StringToHash("pickup");
		idle_hash = Animator.StringToHash("idle");
	}

	public void set_model (ConsumableModel model) {
		this.model = model;
	}

	protected override void stop () {
		base.stop();
		anim.Play(idle_hash, 0, 0);
	}

	public override void interact () {
		if (interactable) {
			is_picked = true;

			GM.sounds.play(pickup_snd);
			GM.data.inventory.add(model, count);

			anim.Play(pickup_hash, 0, 0);
			if (show_text) UI.text.show_item(model, count, transform.position);
			Invoke("prepare_remove", pickup_time);
		}
	}

	protected override void time_over () {
		if (autopick) {
			interact();
		} else {
			base.time_over();
		}
	}

	/// <summary>
	/// Editor hook that refreshes icon and border whenever model is assigned in the inspector.
	/// </summary>
	void OnValidate () {
		if (model != null) {
			icon.set_icon(model.get_icon(), model.get_border_padding());
			border.set_icon(model.get_border());
		}
	}
}
