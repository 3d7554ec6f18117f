/*
 * A dropped tablet that, once landed and touched, calls reduce_cooldown_all with 999999. It then
 * shows a localized message in green, plays its pickup animation and removes itself after
 * pickup_time.
 */
using UnityEngine;

public class CooldownTablet : DropableItem, IDrop {
	[SerializeField] Animator anim = null;
	[SerializeField] float pickup_time = 0;
	[SerializeField] AudioSet pickup_snd = null;
	[SerializeField] LocalizedString message = null;

	bool is_picked = false;
	int pickup_hash = 0;
	int idle_hash = 0;

	/// <summary>
	/// Blocks interaction while falling, after a pickup, and once removal has begun.
	/// </summary>
	public override bool interactable => !is_picked && !is_moving && !is_removed;

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);

		pickup_hash = Animator.StringToHash("pickup");
		idle_hash = Animator.StringToHash("idle");
	}

	protected override void stop () {
		base.stop();
		anim.Play(idle_hash, 0, 0);
	}

	public override void interact () {
		if (interactable) {
			is_picked = true;

			GM.sounds.play(pickup_snd);
			GM.data.abilities.reduce_cooldown_all(999999, true);
			UI.text.show_message(transform.position, message.value, UI.text.green);

			anim.Play(pickup_hash, 0, 0);
			// prepare_remove is looked up by name after pickup_time seconds.
			Invoke("prepare_remove", pickup_time);
		}
	}

	public T get_typed<T> (int level) where T : Object {
		return this as T;
	}

	public DropableItem get_dropable_item (int level) {
		return Instantiate(this);
	}
}
