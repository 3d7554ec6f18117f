/*
 * Equipment slot with a fixed index. Clicking takes the slotted item out of the inventory slot and
 * hands it to the window to carry. Hovering shows the item's tooltip or, for an empty slot, a
 * short localized hint. update_slot redraws the icon and refreshes an open tooltip.
 */
using UnityEngine;

public class ItemSlotButton : MonoBehaviour {

	[SerializeField]
	BoundedIcon icon;
	[SerializeField]
	InventoryWindow window;
	[SerializeField]
	int index;
	[SerializeField]
	LocalizedString slot_tip;
	[SerializeField]
	Vector2 tip_origin;
	[SerializeField]
	Vector2 tip_pivot;

	bool		mouse_in;

	public Bounds get_bounds () {
		return icon.bounds;
	}

	void OnMouseDown () {
		var item	= GM.data.inventory.get_slot_item(index);
		if (item != null) {
			// The slot is cleared before pickup_item, so the item is no longer slotted when the
			// window takes it.
			GM.data.inventory.clear_slot(index);
			window.pickup_item(item);
		}
	}

	void OnMouseEnter () {
		mouse_in	= true;
		show_tip();
	}

	void OnMouseExit () {
		mouse_in	= false;
		UI.tip.hide	();
	}

	void show_tip () {
		var item	= GM.data.inventory.get_slot_item(index);
		if (item != null) {
			item.show_tip	(UI.tip, icon.bounds, new Vector2(1, 1), new Vector2(0, 1));
		}
		else {
			UI.tip.show_quick_text(slot_tip.value, icon.bounds, tip_pivot, tip_origin);
		}
	}

	public void update_slot () {
		var item							= GM.data.inventory.get_slot_item(index);
		// An empty slot passes a null icon.
		icon.set_icon						(item != null ? item.get_icon() : null);
		if (mouse_in)
			show_tip						();
	}

	void OnDisable () {
		mouse_in							= false;
	}
}
