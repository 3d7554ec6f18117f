/*
 * A bag that lands holding a random number of coins and pays out one per interaction. Each click
 * may also drop an emerald, topaz or sapphire by chance, rolls its DropList at GM.current_level,
 * and drops a coin. When the coins run out, the coin graphics are hidden. Every click moves the
 * end of its life time to click_bonus_time from now.
 */
using UnityEngine;

public class TresureBag : DropableItem {
	[SerializeField] Animator animator = null;
	[SerializeField] Transform item_point = null;
	[SerializeField] Vector2Int coin_count = Vector2Int.one;
	[SerializeField] float drop_force = 1;
	[SerializeField] SimpleDrop emerald_chance = default;
	[SerializeField] SimpleDrop topaz_chance = default;
	[SerializeField] SimpleDrop sapphire_chance = default;
	[SerializeField] DropList drop_list = null;
	[SerializeField] GameObject[] coin_graphics = null;
	[SerializeField] ConsumableModel sapphire_skull = default;
	[SerializeField] ConsumableModel topaz_skull = default; 
	[SerializeField] float click_bonus_time = 1;

	int coins = 0;
	int click_hash = 0;
	int fall_hash = 0;
	int remove_hash = 0;
	public override bool interactable => !is_moving && coins > 0 && !is_removed;

	public override void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		base.drop(bounds, position, velocity, drop_level);
		// Integer Random.Range excludes the max, so coin_count (2, 5) yields 2 to 4 coins.
		coins = Random.Range(coin_count.x, coin_count.y);

		click_hash = Animator.StringToHash("click");
		fall_hash = Animator.StringToHash("fall");
		remove_hash = Animator.StringToHash("remove");
	}

	public override void interact () {
		// Checks only moving and removed, not interactable, so clicks on an empty bag still
		// animate and reset end_time.
		if (!is_moving && !is_removed) {
			if (coins > 0) {
				var point = item_point.position;

				if (emerald_chance.check()) {
					GM.drop.emerald(point, 1);
				}
				if (topaz_chance.check()) {
					int count = 1;
					// A topaz_skull in the inventory raises the drop to 2.
					if (GM.data.inventory.get_item_count(topaz_skull) > 0)
						count++;
					GM.drop.consumable(GM.drop.topaz_prefab, point, count, 3f);
				}
				if (sapphire_chance.check()) {
					int count = 1;
					if (GM.data.inventory.get_item_count(sapphire_skull) > 0)
						count++;
					GM.drop.consumable(GM.drop.sapphire_prefab, point, count, 3f);
				}

				var item = drop_list.roll_item(GM.current_level);
				if (item != null) {
					GM.drop.drop_item(item, point, 1);
				}

				GM.drop.coin(point, GM.chest_coin_value.modify(Numbers.coin_value()), drop_force);
				coins--;

				if(coins < 1) {
					for (int i = 0; i < coin_graphics.Length; i++) {
						coin_graphics[i].SetActive(false);
					}
				}
			}

			animator.Play(click_hash, 0, 0);
			// Sets rather than extends: with click_bonus_time 1, the bag expires 1 s after the
			// last click, even if end_time was later.
			end_time = timeline.time + click_bonus_time;
		}
	}

	protected override void stop () {
		base.stop();
		animator.Play(fall_hash, 0, 0);
	}

	protected override void prepare_remove () {
		if (is_removed) return;
		animator.Play(remove_hash, 0, 0);
		base.prepare_remove();
	}

	protected override void OnDrawGizmos () {
		base.OnDrawGizmos();
		Gizmos.color = Color.black;
		Gizmos.DrawSphere(item_point.position, 0.03f);
	}
}
