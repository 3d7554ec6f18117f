/*
 * A ballistic projectile that start_move sends from start to end in move_time under a constant
 * gravity, by solving for the launch velocity and then sampling the trajectory at the elapsed time
 * each frame. Between samples it raycasts along the step against the enemy mask; a hit snaps to
 * the contact point, reports a hit if the collider has a Monster, and removes the projectile.
 * Reaching move_time or leaving the scene bounds counts as a miss.
 */
using UnityEngine;

public class BaseAttackProjectile : CustomBehaviour
{
	[SerializeField]
	private float rotation = -720;

	[SerializeField]
	private Vector3 gravity;

	public bool is_moving
	{
		get; private set;
	}

	private Vector3 velocity;
	private Vector3 start_velocity;

	protected Vector3 position;

	protected Vector3 start_point;
	protected Vector3 end_point;

	public void start_move(Vector3 start, Vector3 end, float move_time, Damage damage)
	{
		this.move_time = move_time;
		this.damage = damage;

		start_point = start;
		end_point = end;
		position = start_point;
		start_velocity = Matan.calculate_v0(end, gravity, start, move_time);

		is_moving = true;

		elapsed_time = 0f;
		angle = transform.localEulerAngles.z;

		transform.position = position;
	}

	protected float angle;

	private float move_time;
	private float elapsed_time;

	private Damage damage;

	protected Pool<BaseAttackProjectile> pool;

	public override void update_frame()
	{
		if(!is_moving)
		{
			return;
		}

		var old_position = position;

		// Clamping keeps the last sample at move_time rather than past it.
		elapsed_time = Mathf.Clamp(elapsed_time + timeline.delta_time, 0, move_time);

		position = Matan.calculate_trajectory(start_point, start_velocity, gravity, elapsed_time);

		var result = Physics2D.Raycast(position, position - old_position, (position - old_position).magnitude, GameParams.instance.enemy_mask);

		if(result.collider != null)
		{
			position = result.point;

			var hitten = result.collider.gameObject.GetComponent<Monster>();

			if(hitten != null)
			{
				on_hit(hitten);
			}

			remove();
		}

		// is_moving is false after a hit removed the projectile, so a hit on the final frame is
		// not also counted as a miss.
		if(is_moving && (elapsed_time >= move_time || !Matan.point_in(GM.scene.bounds, position)))
		{
			GM.weapon_miss();
			remove();
		}

		if(rotation != 0f)
		{
			angle += rotation * timeline.delta_time;
			transform.eulerAngles = new Vector3(0, 0, angle);
		}

		transform.position = position;
	}

	protected virtual void on_hit(Monster monster)
	{
		GM.weapon_hit(position, damage, monster);
	}

	public void remove()
	{
		is_moving = false;
		gameObject.SetActive(false);

		pool.push(this);
	}

	public void clear_pool()
	{
		if(pool != null)
		{
			pool.clear();
		}
	}
}
