/*
 * A dropped equipment piece. set_item fixes the model, chest level and icon, and picking it builds
 * an Equipment with a random integer and passes it to GM.add_item. When the life time ends, it is
 * picked automatically if GM.autocoin_enabled is set, and removed otherwise.
 */
using UnityEngine;

public class EquipmentDrop : DropableItem {
	[SerializeField] SpriteRenderer icon = null;
	[SerializeField] EquipmentModel item = null;
	[SerializeField] Animator anim = null;
	[SerializeField] AudioSet pickup_snd = null;
	[SerializeField] float pickup_time = 0;

	bool is_picked = false;
	int pickup_hash = 0;
	int idle_hash = 0;
	int chest_level = 0;
	bool error_shown = false;
	int prolong_time = 10;

	public override bool interactable => !is_picked && !is_moving && !is_removed;

	public void set_item (EquipmentModel model, int chest_level) {
		this.chest_level = chest_level;
		item = model;
		icon.sprite = item.get_icon();
	}

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);

		pickup_hash = Animator.StringToHash("pickup");
		idle_hash = Animator.StringToHash("idle");
	}

	protected override void time_over () {
		if (GM.autocoin_enabled) {
			interact();
		} else {
			prepare_remove();
		}
	}

	protected override void stop () {
		base.stop();
		anim.Play(idle_hash, 0, 0);
	}

	public override void interact () {
		if (interactable) {
			// With a full inventory, only the first attempt is refused: it shows an error and adds
			// prolong_time to end_time, for example 30 to 40. Later attempts proceed to pick up
			// the item.
			if (GM.data.inventory.is_full && !error_shown) {
				UI.text.show_message(transform.position, LocalController.get_string("info", "invenotry_max_error"), UI.text.red);
				end_time += prolong_time;
				error_shown = true;
				return;
			}

			is_picked = true;
			GM.add_item(new Equipment(item, chest_level, UnityEngine.Random.Range(int.MinValue, int.MaxValue)));
			GM.sounds.play(pickup_snd);
			anim.Play(pickup_hash, 0, 0);
			Invoke("prepare_remove", pickup_time);
		}
	}
}
