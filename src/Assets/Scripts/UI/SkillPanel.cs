/*
 * Grid of skill purchase buttons. init creates button_count buttons under the grid. rebuild, run
 * every frame from Update, fills them in order with the filtered skills that have no mastery and
 * hides leftover buttons. A separate window button appears only when every slot is filled; it is
 * drawn normally when the last slot's skill is affordable and in greyscale otherwise.
 */
using UnityEngine;

public class SkillPanel : MonoBehaviour {

	public int			button_count;

	[SerializeField]
	SkillButton			button_prefab;
	[SerializeField]
	UIGrid				grid;
	[SerializeField]
	SpriteRenderer		window_btn;

	SkillButton[]		buttons;

	public void init () {
		// rebuild indexes this array, so init must run before the first Update.
		buttons						= new SkillButton[button_count];
		for (var i = 0; i < buttons.Length; i++) {
			buttons[i]				= create_button();
		}
		// Moves the window button's parent to the end of the grid's children before the grid lays
		// them out.
		window_btn.transform.parent.SetAsLastSibling();
		grid.rebuild				();
		rebuild						();
	}

	void update_prices () {
	}

	public void rebuild () {
		var count					= 0;
		bool buy					= false;
		var i						= 0;
		// i walks the filtered list across all slots, so each slot takes the next mastery-free
		// skill. For example, with the list [A, M, B], where M has a mastery, and two buttons:
		// slot 0 gets A, and slot 1 skips M and gets B.
		for (var k = 0; k < button_count; k++) {
			SkillModel model		= null;
			while (i < GM.model_filter.skills.Count) {
				model				= GM.model_filter.skills[i];
				i					+= 1;
				if (!model.has_mastery)
					break;
			}

			// When the list runs out, model can be null or the last mastery entry, so both checks
			// are needed before a slot is hidden.
			if (model != null && !model.has_mastery) {
				if (!buttons[k].gameObject.activeSelf) {
					buttons[k].gameObject.SetActive		(true);
				}
				// set_skill runs only when the bound skill changes, which avoids reloading icons
				// every frame.
				if (buttons[k].index != model.tid) {
					buttons[k].set_skill				(model.tid);
				}
				buttons[k].check_for_lock				();
				if (k == button_count - 1 && model.get_cost() <= GM.data.gold.get_value()) {
					buy					= true;
				}
				count						+= 1;
			}
			else {
				buttons[k].gameObject.SetActive			(false);
			}
		}

		if (window_btn.gameObject.activeSelf) {
			if (count < button_count) {
				window_btn.gameObject.SetActive(false);
			}
			else {
				toggle_button_shader(buy);
			}
		}
		else {
			if (count >= button_count) {
				window_btn.gameObject.SetActive(true);
				toggle_button_shader(buy);
			}
		}
	}

	void toggle_button_shader(bool standart) {
		window_btn.sharedMaterial = standart ? GM.parameters.sprite_material : GM.parameters.greyscale;
	}

	void Update () {
		rebuild();
	}

	SkillButton create_button () {
		var button					= Instantiate(button_prefab, grid.transform);
		button.transform.localScale = Vector3.one;
		button.gameObject.SetActive(true);
		return button;
	}

	public SkillButton get_button (int index) {
		return buttons[index];
	}
}
