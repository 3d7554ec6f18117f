/*
 * Read-only skill icon that shows the skill's tooltip while hovered. show must be called before
 * any hover, and the tip is hidden if the object is disabled while the mouse is over it.
 */
using UnityEngine;

public class SkillPreview : MonoBehaviour {

	[SerializeField]
	BoundedIcon icon;
	[SerializeField]
	BoundedIcon border;

	SkillModel	perk;
	bool		mouse_in;

	public void show(SkillModel model) {
		perk						= model;
		icon.set_icon				(model.get_icon(), model.get_border_padding());
		border.set_icon				(model.get_border());
	}

	void OnMouseEnter () {
		mouse_in					= true;
		Skill.show_tip				(UI.tip, perk, icon.bounds, false
									, new Vector2(0, 0), new Vector3(0, 1)
		);
	}

	void OnMouseExit () {
		mouse_in					= false;
		UI.tip.hide					();
	}

	void OnDisable () {
		if (mouse_in)
			UI.tip.hide				();
	}
}
