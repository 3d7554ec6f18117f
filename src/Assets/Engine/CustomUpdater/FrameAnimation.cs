/*
 * Swaps a sprite renderer's sprite through frames, one step each time the main-layer Cooldown
 * frame_cd triggers.
 */
using UnityEngine;

public class FrameAnimation : MonoBehaviour {
	[SerializeField] SpriteRenderer sprite_renderer = null;
	[SerializeField] Sprite[] frames = null;
	[SerializeField] float frame_time = 0.2f;

	int frame_index = 0;
	Cooldown frame_cd;

	void Awake () {
		frame_cd = new Cooldown(frame_time, Core.Layer.main);
		frame_cd.start();
		frame_index = 0;
	}

	void Update () {
		if (frame_cd.trigger_check()) {
			// frames must hold at least one sprite.
			sprite_renderer.sprite = frames[frame_index];
			frame_index = Matan.modul(frame_index + 1, frames.Length);
		}
	}
}
