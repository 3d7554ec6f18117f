/*
 * Toggles pause on the main timeline layer and swaps the icon: red while paused, green while
 * running.
 */
using Core;
using UnityEngine;

public class PauseButton : MonoBehaviour {

	[SerializeField] BoundedIcon	icon;
	[SerializeField] Sprite			green_sprite;
	[SerializeField] Sprite			red_sprite;

	public void toggle_pause () {
        var layer					= Layer.main;
		layer.toggle_pause();
		icon.set_icon(
			layer.is_paused	? red_sprite : green_sprite
		);
	}
}
