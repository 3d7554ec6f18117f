/*
 * One inventory cell showing an IInventoryItem. set_item draws the icon, a count for non-unique
 * consumables, and a border marking an equipped slot or an autosell block; clear empties the cell.
 * TouchControls events drive it: select shows the tooltip, click consumes a usable consumable,
 * right click sells equipment through the window, and drag picks equipment up or, with Left Shift
 * held, toggles autosell. Hold also toggles autosell. The selected flag lets set_item refresh an
 * open tooltip when the cell's item changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour {

	[SerializeField]
	TouchControls		controls;
	[SerializeField]
	BoundedIcon			icon;
	[SerializeField]
	SpriteRenderer		border;
	[SerializeField]
	Sprite				sloted_border;
	[SerializeField]
	Sprite				autosell_border;
	[SerializeField]
	TMP_Text			coun_field;
	[SerializeField]
	InventoryWindow		window;

	IInventoryItem		item;
	/// <summary>
	/// Reset in OnDisable so that a hidden cell does not reopen a tooltip on its next set_item.
	/// </summary>
	bool				selected;

	public Bounds		bounds {
		get {
			return icon.bounds;
		}
	}

	void Start () {
		controls.on_select.add			(on_select);
		controls.on_diselect.add		(on_diselect);
		controls.on_click.add			(on_click);
		controls.on_right_click.add		(sell);
		controls.on_drag.add			(start_drag);
		controls.on_hold.add			(toggle_autosell);
	}

	void OnDisable () {
		selected = false;
	}

	public IInventoryItem get_item () {
		return item;
	}

	/// <summary>
	/// item must not be null, since its model is read immediately. An item that is neither
	/// Equipment nor Consumable leaves the count label and border as they were.
	/// </summary>
	public void set_item(IInventoryItem item) {
		this.item					= item;
		icon.set_icon				(item.get_model().get_icon());
		toggle_renderer				(true);
		if (selected) {
			show_tip();
		}

		if (item is Equipment) {
			update_border			();
			coun_field.gameObject	.SetActive(false);
		}
		else if (item is Consumable) {
			var consumable			= item as Consumable;
			if (!consumable.model.is_unique) {
				coun_field.text		= consumable.count.ToString();
				coun_field.gameObject.SetActive(true);
			}
			else {
				coun_field.gameObject.SetActive(false);
			}
			update_border			();
		}
	}

	/// <summary>
	/// An equipped slot (slot &gt;= 0) takes precedence over the autosell mark; non-equipment never
	/// shows a border.
	/// </summary>
	void update_border() {
		if (item is Equipment) {
			var equipment		= item as Equipment;
			if (equipment.slot >= 0) {
				border.gameObject.SetActive(true);
				border.sprite	= sloted_border;
			}
			else if (equipment.block_autosell) {
				border.gameObject.SetActive(true);
				border.sprite	= autosell_border;
			}
			else {
				border.gameObject.SetActive(false);
			}
		}
		else {
			border.gameObject.SetActive		(false);
		}
	}

	public void clear () {
		item						= null;
		coun_field.gameObject		.SetActive(false);
		toggle_renderer				(false);
	}

	//MARK: grayscale func
	//--------------------------------------------------
	public void set_grayscale_shader () {
		icon.get_renderer().sharedMaterial	= GameParams.instance.greyscale;
	}

	public void set_normal_shader () {
		icon.get_renderer().sharedMaterial	= GameParams.instance.sprite_material;
	}

	/// <summary>
	/// Only the renderers are toggled and the controls stay live, so an empty cell still receives
	/// events; the handlers check item for null.
	/// </summary>
	public void toggle_renderer (bool toggle) {
		icon.get_renderer().enabled			= toggle;
		border.enabled						= toggle;
	}
	//--------------------------------------------------

	public void set_sorting_order (int order) {
		icon.get_renderer().sortingOrder = order;
	}

	void show_tip() {
		if (item != null) {
			item.show_tip(UI.tip, icon.bounds, new Vector2(1, 1), new Vector2(0, 1));
		}
	}

	/// <summary>
	/// Only consumables whose model allows use are consumed; clicks on equipment do nothing here.
	/// </summary>
	void on_click () {
		if (item != null) {
			var consumable				= item as Consumable;
			if (consumable != null) {
				if (consumable.model.can_use()) {
					UI.tip.hide();
					GM.data.inventory.consume_item(item as Consumable);
				}
			}
		}
	}

	/// <summary>
	/// The tip is hidden and the controls are reset even when the item is not equipment.
	/// </summary>
	void sell () {
		if (item != null && item is Equipment) {
 			window.remove_item_click(item as Equipment);
		}
		UI.tip.hide();
		controls.reset();
	}

	void on_select () {
		selected	= true;
		show_tip();
	}

	void on_diselect () {
		selected	= false;
		UI.tip.hide();
	}

	/// <summary>
	/// Skipped when no autosell sprite is assigned, so cells without that border cannot toggle the
	/// flag.
	/// </summary>
	void toggle_autosell () {
		if (autosell_border != null && item is Equipment) {
			var	equipment		= item as Equipment;
			equipment.block_autosell	= !equipment.block_autosell;
			update_border		();
		}
	}

	void start_drag () {
		if (item != null && item is Equipment) {
			var	equipment		= item as Equipment;
			// Holding Left Shift turns a drag into an autosell toggle instead of a pickup.
			if (Input.GetKey(KeyCode.LeftShift)) {
				toggle_autosell();
			}
			else {
				window.pickup_item	(equipment);
			}
		}
	}

	public TouchControls get_controls () {
		return controls;
	}
}
