/*
 * Base for items dropped into an area. drop launches the item, and update_frame moves it under
 * gravity inside the given bounds until it lands, then counts down a life time that ends in
 * removal. Landing re-enables the collider, plays drop_snd and raises on_item_dropped. Subclasses
 * react through interactable, interact, stop, time_over and prepare_remove. Removal disables the
 * collider at once and, after remove_time, either destroys or deactivates the object, and drop
 * resets is_removed so a deactivated one can be dropped again.
 */
using UnityEngine;
using System;

public class DropableItem : CustomBehaviour {
	public static readonly EventDispatcher<DropableItem> on_item_dropped = new EventDispatcher<DropableItem>();

	[SerializeField] protected bool click_pick = false;
	[SerializeField] protected Collider2D shape = null;
	[SerializeField] float life_time = 0;
	[SerializeField] float extra_time = 0;
	[SerializeField] float g = -9;
	[SerializeField] float min_speed = 0.01f;
	[SerializeField] float bounciness = 0;
	[SerializeField] float friction = 0;
	[SerializeField] float z = -1;
	[SerializeField] float floor_offset = 0;
	[SerializeField] AudioSet drop_snd = null;
	[SerializeField] float remove_time = 0;
	[SerializeField] protected bool destroy_on_remove = true;

	Bounds bounds;
	Vector3 velocity;
	float min_speed_sqr;
	float floor;
	protected int drop_level;
	protected bool is_moving;
	[NonSerialized] public Vector3 position;
	[SerializeField] protected float end_time = 0;

	public bool is_removed { get; protected set; }
	public virtual bool interactable => false;

	public virtual void drop (Bounds bounds, Vector3 position, Vector3 velocity, int drop_level) {
		this.drop_level = drop_level;
		this.velocity = velocity;
		this.bounds = bounds;
		// The landing height sits floor_offset above the bottom of the bounds.
		floor = bounds.min.y + floor_offset;
		// The given z is ignored; the item always sits at the configured z.
		transform.position = new Vector3(position.x, position.y, z);
		min_speed_sqr = min_speed * min_speed;
		is_moving = true;
		end_time = calculate_end_time();
		shape.enabled = false;
		is_removed = false;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Example: life_time 5 and extra_time 2 give an end between 5 and 7 seconds from now. stop
	/// recomputes this, so the count effectively starts on landing.
	/// </summary>
	protected virtual float calculate_end_time () {
		return timeline.time + life_time + UnityEngine.Random.value * extra_time;
	}

	public override void update_frame () {
		if (is_removed) return;
		if (is_moving) {
			move();
		} else {
			update_life_time();
		}
	}

	void update_life_time () {
		if (timeline.time > end_time) {
			time_over();
		}
	}

	public virtual void interact () {}

	void OnMouseEnter () {
		if (!click_pick) {
			interact();
		}
	}

	void OnMouseDown () {
		if (click_pick) {
			interact();
		}
	}

	protected virtual void time_over () {
		prepare_remove();
	}

	void move () {
		position = transform.position;
		velocity.y += g * timeline.delta_time;
		position += velocity * timeline.delta_time;

		float d = 0.01f;

		if (position.x > bounds.max.x) {
			velocity.x = -velocity.x;
			position.x = bounds.max.x - d;
		} else if (position.x < bounds.min.x) {
			velocity.x = -velocity.x;
			position.x = bounds.min.x + d;
		}

		if (position.y > bounds.max.y) {
			velocity.y = -velocity.y;
			position.y = bounds.max.y - d;
		} else if (position.y < floor && velocity.y <= 0) {
			// Bounce example: velocity.y of -4 with bounciness 0.5 leaves 2 upward, and friction
			// 0.8 cuts a velocity.x of 1 to 0.8.
			velocity.y = Mathf.Abs(velocity.y) * bounciness;
			velocity.x = velocity.x * friction;
			position.y = floor;
		}

		// Stops once speed falls below min_speed while on the floor; the squared compare uses
		// 0.0001 for a min_speed of 0.01.
		if (velocity.sqrMagnitude < min_speed_sqr && position.y <= floor) {
			stop();
		}

		transform.position = position;
	}

	protected virtual void stop () {
		velocity = Vector3.zero;
		is_moving = false;
		shape.enabled = true;
		end_time = calculate_end_time();
		GM.sounds.play(drop_snd);
		on_item_dropped.dispatch(this);
	}

	protected virtual void prepare_remove () {
		if (!is_removed) {
			// The is_removed guard makes repeated calls schedule remove only once.
			Invoke("remove", remove_time);
			shape.enabled = false;
			is_removed = true;
		}
	}

	protected virtual void remove () {
		if (destroy_on_remove) {
			Destroy(gameObject);
		} else {
			gameObject.SetActive(false);
		}
	}

	protected virtual void OnDrawGizmos () {
		Gizmos.color = Color.magenta;

		var p = transform.position;
		var h = 0.5f;
		var y = p.y - floor_offset;
		Gizmos.DrawLine(new Vector3(p.x - h, y), new Vector3(p.x + h, y));
	}

	public Bounds get_bounds () {
		return shape.bounds;
	}
}
