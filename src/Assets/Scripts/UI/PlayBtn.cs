/*
 * Play button that ignores hover and presses until unblock is called. A press blocks it again,
 * hides the hover sprite, plays the tween backward, shows loading text and starts the game 0.2
 * seconds later.
 */
using TMPro;
using UnityEngine;

public class PlayBtn : MonoBehaviour {

	[SerializeField]
	GameObject		hover_sprite;
	[SerializeField]
	SpriteRenderer	disable_sprite;
	[SerializeField]
	Collider2D		shape;
	[SerializeField]
	CombinedButtonTween tween;
	[SerializeField]
	TMP_Text		loading_text;

	/// <summary>
	/// Starts false, so the button stays inert until unblock.
	/// </summary>
	bool		is_active;

	void Start () {
	}

	public void unblock () {
		disable_sprite.gameObject.SetActive(false);
		is_active		= true;
		shape.enabled	= true;
	}

	public void block () {
		disable_sprite.gameObject.SetActive(true);
		is_active		= false;
		shape.enabled = false;
	}

	public void on_press () {
		if (!is_active) return;
		block();
		hover_sprite.SetActive(false);
		tween.start_backward();
		loading_text.text	= "Loading";
		// Invoke finds start_game by name, so renaming that method silently breaks the delayed
		// start.
		Invoke("start_game", 0.2F);
	}

	void start_game () {
		GM.start_game();
	}

	void OnMouseEnter () {
		if (!is_active) return;
		hover_sprite.SetActive(true);
	}

	void OnMouseExit () {
		if (!is_active) return;
		hover_sprite.SetActive(false);
	}
}
