/*
 * A potion that, when picked, reduces all ability cooldowns by cooldown_value plus
 * GM.potion_quality.value, and optionally shows the amount in green.
 */
using UnityEngine;

public class CooldownPotion : PickableItem, IDrop {
	[SerializeField] float cooldown_value = 0;
	int pickup_hash = 0;
	int fall_hash = 0;
	int remove_hash = 0;

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);

		pickup_hash = Animator.StringToHash("pickup");
		fall_hash = Animator.StringToHash("fall");
		remove_hash = Animator.StringToHash("remove");
	}

	public override void interact () {
		if (!interactable) return;

		// base.interact sets is_picked and calls prepare_remove, so the override below skips the
		// remove animation and the pickup animation plays instead.
		base.interact();

		var reduction = cooldown_value + GM.potion_quality.value;
		if (GM.data.config.show_gold_text)
			UI.text.show_message(transform.position, Numbers.write_number(reduction), UI.text.green);
		GM.data.abilities.reduce_cooldown_all((float)reduction, true);
		anim.Play(pickup_hash, 0, 0);
	}

	protected override void stop () {
		base.stop();
		anim.Play(fall_hash, 0, 0);
	}

	/// <summary>
	/// Also reached when the life time runs out; only an unpicked potion plays the remove
	/// animation.
	/// </summary>
	protected override void prepare_remove () {
		base.prepare_remove();
		if (!is_picked) anim.Play(remove_hash, 0, 0);
	}

	public DropableItem get_dropable_item (int level) {
		return Instantiate(this);
	}

	public T get_typed<T> (int level) where T : Object {
		return this as T;
	}
}
