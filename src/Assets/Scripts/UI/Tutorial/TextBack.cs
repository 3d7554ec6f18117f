/*
 * Resizes the back sprite to the text's preferred width and height plus padding; call fit after
 * changing the text, and size reports the result.
 */
using TMPro;
using UnityEngine;

public class TextBack : MonoBehaviour {
	[SerializeField] TMP_Text text_field;
	[SerializeField] SpriteRenderer back;
	[SerializeField] Vector2 padding;

	public Vector2 size => back.size;

	public void fit() {
		back.size = text_field.GetPreferredValues(text_field.text) + padding;
	}
}
