/*
 * A bouncing fireball launched along an arc: launch pops a pooled copy, solves its starting
 * velocity to reach end in time seconds under acceleration and resets its bounce count. Each frame
 * it moves, reflects off the x walls given by max_x, and on going below floor_level bounces
 * upward, loses horizontal speed by friction and explodes. Each explosion damages units in the
 * radius, knocks non-boss survivors upward and multiplies the damage by damage_per_bounce; after
 * the last bounce it hides and returns to the pool once the boom duration has passed. Copies get
 * the boom the template holds when each copy is created.
 */
using UnityEngine;

public class Fireball : CustomBehaviour
{
	[SerializeField]
	private float time;

	[SerializeField]
	private float explostion_radius;

	[SerializeField]
	private GameObject view;

	[SerializeField]
	private AudioSet boom_snd;

	[SerializeField]
	private Vector3 acceleration;

	[SerializeField]
	private float friction;

	[SerializeField]
	private UIBounds box;

	[SerializeField]
	private float explisive_force;

	private Vector3 velocity;
	private Vector3 position;

	/// <summary>
	/// max_x holds the left wall in x and the right wall in y.
	/// </summary>
	private Vector2 max_x;

	private double damage_per_bounce;

	private float floor_level;

	private bool is_stopped;

	private int bounces;

	private int jumps;

	private Damage damage;
	private PersistantPool<Fireball> pool;
	private PoolableParticles boom;

	public void set_boom(PoolableParticles boom)
	{
		this.boom = boom;
	}

	public void launch(Vector3 start, Vector3 end, Damage damage, int bounces, Vector2 max_x, float floor_level, double damage_per_bounce)
	{
		if(pool == null)
		{
			pool = new PersistantPool<Fireball>(this, 0, delegate (Fireball p)
			{
				p.pool = pool;
				p.boom = boom;
			});
		}

		var fireball = pool.pop();

		fireball.position = start;
		fireball.transform.position = start;
		fireball.max_x = max_x;

		fireball.bounces = bounces;
		fireball.damage_per_bounce = damage_per_bounce;
		fireball.time = time;

		fireball.jumps = 0;
		fireball.is_stopped = false;

		fireball.floor_level = floor_level;
		fireball.velocity = Matan.calculate_v0(end, acceleration, start, time);
		fireball.damage = damage;

		fireball.gameObject.SetActive(true);
		fireball.view.SetActive(true);

		if(fireball.boom != null)
		{
			fireball.boom.gameObject.SetActive(false);
		}
	}

	public override void update_frame()
	{
		if(is_stopped)
		{
			return;
		}

		velocity += acceleration * timeline.delta_time;
		position += velocity * timeline.delta_time;

		var bounds = box.bounds.size;

		if(position.x > max_x.y)
		{
			velocity.x = -velocity.x;
			// The ball is placed one box width inside the wall it crossed, so it does not cross
			// again on the next frame.
			position.x = max_x.y - bounds.x;
		}
		else if(position.x < max_x.x)
		{
			velocity.x = -velocity.x;
			position.x = max_x.x + bounds.x;
		}

		if(position.y < floor_level)
		{
			// Taking the absolute value keeps y velocity pointing up even if the ball is still
			// below the floor next frame, so it cannot be turned back down.
			velocity.y = Mathf.Abs(velocity.y);
			velocity.x *= friction;

			hit_ground();
		}

		transform.position = position;
	}

	public virtual void hit_ground()
	{
		var aoe = GM.scene.aoe.get_results(position, explostion_radius);

		for(int i = 0; i < aoe.count; ++i)
		{
			var unit = aoe.results[i].gameObject.GetComponent<Unit>();

			if(unit != null)
			{
				unit.take_damage(damage);

				bool can_push = !unit.is_dead && explisive_force > 0f;

				if(unit is Monster monster && monster.monster_is_boss)
				{
					can_push = false;
				}

				if(can_push)
				{
					unit.jump(new Vector3(0f, 1f) * explisive_force);
				}
			}
		}

		// With damage_per_bounce 0.5 and a first blast of 10, later blasts deal 5 then 2.5.
		damage.value *= damage_per_bounce;

		GM.sounds.play(boom_snd);

		boom.play_at(position, 0);

		// With bounces 2 the ball explodes three times: jumps goes from 0 to 1 to 2, and the third
		// landing stops it.
		if(jumps < bounces)
		{
			jumps++;
		}
		else
		{
			is_stopped = true;
			view.SetActive(false);

			Invoke("remove", boom.duration);
		}
	}

	public void remove()
	{
		// Cancels any pending remove so an early remove is not followed by a second push.
		CancelInvoke();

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

	private void OnDrawGizmosSelected()
	{
		GizmoUtils.draw_circle(transform.position, explostion_radius, Color.yellow);
	}
}
