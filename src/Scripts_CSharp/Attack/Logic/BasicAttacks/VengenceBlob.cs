/*
 * Moves an object back and forth in front of and behind an anchor point: x swings by amplitude
 * around the anchor, y by a quarter of it with a phase lag, and the sorting order flips between
 * front_order when moving right and back_order when moving left. OnEnable restarts the motion at
 * the anchor, so set_anchor takes effect on the next enable.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class VengenceBlob : CustomBehaviour
{
	[SerializeField]
	private float rotation;

	[SerializeField]
	private float friquency = 1f;

	[SerializeField]
	private float amplitude = 0.2f;


	private float prev_x;

	[NonSerialized]
	public Vector3 position;

	private Vector3 anchor;

	private float start_time;

	private float angle;

	[SerializeField]
	private SortingGroup order;

	[SerializeField]
	private int front_order = 5;

	[SerializeField]
	private int back_order = -5;

	private int current_order;

	public void set_anchor(Vector3 a)
	{
		anchor = a;
	}

	private void OnEnable()
	{
		position = anchor;
		transform.position = position;
		prev_x = position.x;
		start_time = timeline.time;

		set_order(front_order);
	}

	private void set_order(int new_order)
	{
		// Writes the sorting group only on a change instead of every frame.
		if(new_order != current_order)
		{
			current_order = new_order;
			order.sortingOrder = current_order;
		}
	}

	public override void update_frame()
	{
		position.x = anchor.x + Mathf.Sin((timeline.time - start_time) * friquency) * amplitude;
		// Subtracting friquency from the phase lags y by friquency radians, one radian when
		// friquency is 1.
		position.y = anchor.y + (Mathf.Sin((timeline.time - start_time) * friquency - friquency) * amplitude / 4f);

		set_order((position.x - prev_x) > 0f ? front_order : back_order);

		prev_x = position.x;

		angle += timeline.delta_time * rotation;
		transform.eulerAngles = new Vector3(0f, 0f, angle);

		transform.position = position;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawSphere(anchor, 0.08f);
	}
}
