/*
 * Shows the player's HP as a scaled bar, subscribing to HP change events in Start and
 * unsubscribing on destroy. A numeric current/max label is visible only while the mouse hovers.
 */
using TMPro;
using UnityEngine;

public class PlayerHpBar : MonoBehaviour {

	[SerializeField] TMP_Text	text_field;
	[SerializeField] Scale		scale;

	float	last_value;

	string	template 			= "{0:G}/{1:G}";

	void Start () {
		last_value				= -1;
		GM.data.hp.on_change.add(update_scale);
		update_scale(GM.data.hp.normalized);
	}

	void OnDestroy () {
		// Removal is skipped entirely when GM.data is null.
		if (GM.data != null) {
			GM.data.hp.on_change.remove(update_scale);
		}
	}

	void OnMouseEnter () {
		text_field.gameObject.SetActive(true);
	}

	void OnMouseExit () {
		text_field.gameObject.SetActive(false);
	}

	public void update_scale (float value) {
		var current			= GM.data.hp.get_value();
		// The label is reformatted only when the current value changes, so a change to max alone
		// leaves it stale; the bar scale is set on every call.
		if (current != last_value) {
			last_value		= current;
			text_field.text	= string.Format(template, current, GM.data.hp.get_max());
		}
		scale.set_value		(value);
	}
}
