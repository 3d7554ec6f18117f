/*
 * A chest that lands, then opens on interaction or, with auto_open, half a second after landing.
 * Opening plays a sound, sprays a random number of coins from item_point, and rolls each DropList
 * entry at GM.data.level. It then increments the chest count and schedules removal. Once opened,
 * the chest no longer runs the base movement or life timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureChest : DropableItem {
	[SerializeField] Animator animator = null;
	[SerializeField] Transform item_point = null;
	[SerializeField] Vector2Int coin_count = Vector2Int.one;
	[SerializeField] AudioSet open_snd = null;
	[SerializeField] float drop_force = 1;
	[SerializeField] float coin_time = 1;
	[SerializeField] float coin_delay = 0.2f;
	[SerializeField] float hide_time = 1f;
	[SerializeField] DropList[] drop_list = null;
	[SerializeField] bool auto_open = false;

	bool opened = false;
	int open_hash = 0;
	int fall_hash = 0;
	int remove_hash = 0;
	int remove_closed_hash = 0;

	public override bool interactable => !is_moving && !is_removed && !opened;

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);
		opened = false;

		open_hash = Animator.StringToHash("open");
		fall_hash = Animator.StringToHash("fall");
		remove_hash = Animator.StringToHash("remove");
		remove_closed_hash = Animator.StringToHash("remove_closed");
	}

	public override void interact () {
		if (interactable) {
			opened = true;
			animator.Play(open_hash, 0, 0);
			var point = item_point.position;
			GM.sounds.play(open_snd);
			// Integer Random.Range excludes the max: coin_count (3, 6) gives 3 to 5 coins, and the
			// default (1, 1) gives 1.
			GM.drop.coin_fountaint(point, GM.chest_coin_value.modify(Numbers.coin_value()), drop_force, coin_time,
				Random.Range(coin_count.x, coin_count.y), coin_delay);

			for (int i = 0; i < drop_list.Length; i++) {
				var item = drop_list[i].roll_item((int)GM.data.level.get_value());
				if (item != null)
					GM.drop.drop_item(item, point, drop_force);
			}

			GM.data.chests.change_value(1);
			// With the default values this is 1 + 1 + 0.4 = 2.4 seconds before removal starts.
			Invoke("prepare_remove", coin_time + hide_time + coin_delay * 2);
		}
	}

	/// <summary>
	/// Appends, without clearing, each entry's EquipmentModel for the given level; entries that
	/// yield null are skipped.
	/// </summary>
	public void get_equipment (int level, List<EquipmentModel> models) {
		for (int i = 0; i < drop_list.Length; i++) {
			var item = drop_list[i].get_typed<EquipmentModel>(level);
			if (item != null) models.Add(item);
		}
	}

	public override void update_frame () {
		if (!opened) {
			base.update_frame();
		}
	}

	protected override void stop () {
		base.stop();
		animator.Play(fall_hash, 0, 0);
		if(auto_open)
		{
			// The collider goes off so mouse events from it stop during the 0.5 s before the
			// automatic open; interact is invoked by name.
			shape.enabled = false;
			Invoke("interact", 0.5f);
		}
	}

	protected override void prepare_remove () {
		base.prepare_remove();
		if (opened)
			animator.Play(remove_hash, 0, 0);
		else
			animator.Play(remove_closed_hash, 0, 0);
	}

	protected override void OnDrawGizmos () {
		base.OnDrawGizmos();
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(item_point.position, 0.03f);
	}
}
