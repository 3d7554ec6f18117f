/*
 * Pet icon whose hover tooltip is built line by line: a header in the ability color, then the
 * centered description, with spacers around both, anchored to the collider bounds. show_pet must
 * run first, because the tooltip reads the stored pet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PetIcon : MonoBehaviour {

	[SerializeField] SpriteRenderer	icon;
	[SerializeField] BoxCollider2D box;

	PetCore	pet;

	public void show_pet (PetCore pet_core) {
		pet		= pet_core;
		icon.sprite	= pet.get_icon	();
	}

	void OnMouseEnter() {
		var tip			= UI.tip;
		var bounds		= box.bounds;
		tip.start_building	(5F);
		tip.space			(0.1F);
		tip.add_header		(pet.get_name(), GM.parameters.ability_color);
		tip.space			(0.2F);
		tip.add_text		(pet.get_descrition()
			, Color.white, 2.5F
			, TextAlignmentOptions.Center
		);
		tip.space			(0.2F);
		tip.show_tip	(bounds, new Vector2(1, 1), new Vector3(0, 1));
	}

	void OnMouseExit() {
		UI.tip					.hide();
	}
}
