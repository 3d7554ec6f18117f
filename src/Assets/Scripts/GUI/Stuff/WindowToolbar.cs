/*
 * Hides the inventory and achievement buttons until their first item appears, subscribing to the
 * matching event and unsubscribing once it fires, and shows the ads button each frame while the
 * ads manager reports ready.
 */
using UnityEngine;

public class WindowToolbar : MonoBehaviour {
	[SerializeField] private UIGrid grid;
	[SerializeField] private GameObject inventory_btn;
	[SerializeField] private GameObject achievments_btn;
	[SerializeField] private GameObject ads_btn;

	private int key;
	private int door;

	private void Start() {
		if (GM.data.inventory.item_count == 0) {
			this.toogle_button(this.inventory_btn, false);

			GM.data.inventory.on_inventory_changed.add(this.enable_inventory);
		}

		if (GM.data.achievements.count == 0) {
			this.toogle_button(this.achievments_btn, false);
			GM.data.achievements.on_item_added.add(this.enable_achievments);
		}
	}

	private void Update() {
		this.ads_btn.SetActive(UAdsManager.instance.is_ready());
		// The grid is rebuilt every frame so the layout follows the ads button appearing or
		// disappearing.
		this.grid.rebuild();
	}

	private void OnDestroy() {
		// Both handlers are removed whether or not Start subscribed them, and the null check skips
		// this when GM.data is gone at destroy time.
		if (GM.data != null) {
			GM.data.inventory.on_inventory_changed.remove(this.enable_inventory);
			GM.data.achievements.on_item_added.remove(this.enable_achievments);
		}
	}

	private void enable_inventory() {
		this.toogle_button(this.inventory_btn, true);
		GM.data.inventory.on_inventory_changed.remove(this.enable_inventory);
	}

	private void enable_achievments(Achievment e) {
		this.toogle_button(this.achievments_btn, true);
		GM.data.achievements.on_item_added.remove(this.enable_achievments);
	}

	private void toogle_button(GameObject btn, bool toggle) {
		btn.gameObject.SetActive(toggle);
		this.grid.rebuild();
	}
}
