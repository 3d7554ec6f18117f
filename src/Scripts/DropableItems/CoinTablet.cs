/*
 * A dropped tablet that pays gold once it has landed and is touched. The coin value times modifier
 * is added to gold and shown through UI.text, the pickup animation plays, and removal starts after
 * pickup_time.
 */
using UnityEngine;

public class CoinTablet : DropableItem, IDrop {
	[SerializeField] double modifier = 0;
	[SerializeField] Animator anim = null;
	[SerializeField] float pickup_time = 0;
	[SerializeField] AudioSet pickup_snd = null;

	bool is_picked = false;
	int pickup_hash = 0;
	int idle_hash = 0;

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

			var value = Numbers.coin_value() * modifier;
			GM.sounds.play(pickup_snd);
			GM.data.gold.change_value(value);
			UI.text.show_gold(transform.position, value);

			anim.Play(pickup_hash, 0, 0);
			// Invoke finds prepare_remove by name, so renaming that method breaks this delayed
			// call.
			Invoke("prepare_remove", pickup_time);
		}
	}

	public DropableItem get_dropable_item (int level) {
		return Instantiate(this);
	}

	public T get_typed<T> (int level) where T : Object {
		return this as T;
	}
}
