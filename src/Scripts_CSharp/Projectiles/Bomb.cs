/*
 * Drops under Physics2D gravity while is_active is set and, when it falls below the scene's
 * ground_min, stops, hides its sprite, plays the explosion particles and sound, then after the
 * particle duration hides itself and calls on_finish.
 */
using System;
using UnityEngine;

public class Bomb : CustomBehaviour
{
	[SerializeField]
	private ParticleSystem boom;

	[SerializeField]
	private SpriteRenderer sprite;

	[SerializeField]
	private AudioSet boom_snd;

	private Vector3 velocity;
	public Action on_finish;

	public bool is_active;

	public override void update_frame()
	{
		if(!is_active)
		{
			return;
		}

		velocity.y += Physics2D.gravity.y * timeline.delta_time;

		var position = transform.position;

		position += velocity * timeline.delta_time;

		if(position.y < GM.scene.ground_min)
		{
			velocity = Vector3.zero;
			is_active = false;

			GM.sounds.play(boom_snd);

			boom.gameObject.SetActive(true);

			sprite.enabled = false;

			boom.Play();

			Invoke("finish", boom.main.duration);
		}

		transform.position = position;
	}

	private void finish()
	{
		gameObject.SetActive(false);

		// The sprite is re-enabled here so the bomb is visible again the next time it is
		// activated.
		sprite.enabled = true;

		if(on_finish != null)
		{
			on_finish();
		}
	}
}
