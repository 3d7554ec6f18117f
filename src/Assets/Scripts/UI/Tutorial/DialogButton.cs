/*
 * Sizes a dialog button to its text background. fit, also available from the inspector context
 * menu, copies the background size to the text rect and the collider, then shifts the collider and
 * root right by half the width. OnValidate fills missing references.
 */
using TMPro;
using UnityEngine;

public class DialogButton : MonoBehaviour {

	[SerializeField]
	TMP_Text	text_field;

	[SerializeField]
	BoxCollider2D shape;

	[SerializeField]
	TextBack text_back;

	[SerializeField]
	Transform root;

	[ContextMenu("Fit")]
	void fit () {
		text_back.fit();
		var text_back_size				= text_back.size;
		text_field.rectTransform.sizeDelta	= text_back_size;
		shape.size						= text_back_size;
		var half_width					= text_back_size.x / 2;
		shape.offset					= new Vector2(half_width, 0);
		root.transform.localPosition	= new Vector3(half_width, 0, 0);
	}

	void OnValidate () {
		Uts.ensure_component(ref shape, gameObject);
		Uts.ensure_child(ref text_field , transform);
		Uts.ensure_child(ref text_back  , transform);
	}
}
