/*
 * A thrown trap that flies from start to end, then blows up on ground units, dealing area damage
 * and rearming after recharge_time. launch pops a pooled copy, starts the move with the sensor
 * disabled and plays the fly animation; stop enables the sensor and plays open. A non-flying unit
 * staying in the sensor and passing overlap_depth against width sets off trigger, which disables
 * the sensor, damages every unit within explosion_radius and calls on_trigger. update_frame then
 * reopens the sensor once recharge_time has passed.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class Trap : ProjectileController
{
	[SerializeField]
	private float recharge_time;

	[SerializeField]
	private float explosion_radius;

	[SerializeField]
	private float width;

	[SerializeField]
	private float fly_time;

	[SerializeField]
	private int sorting_offset;

	[SerializeField]
	private Collider2D sensor;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private SortingGroup sorting;

	[SerializeField]
	private AudioSet trigger_snd;

	private bool is_triggered;

	private float trigger_time;

	private Action on_trigger;

	private Func<Damage> get_damage;

	private int hit_hash;
	private int fly_hash;
	private int open_hash;

	protected PersistantPool<Trap> pool;

	protected override void Awake()
	{
		base.Awake();

		hit_hash = Animator.StringToHash("hit");
		fly_hash = Animator.StringToHash("fly");
		open_hash = Animator.StringToHash("open");
	}

	public Trap launch(Vector3 start, Vector3 end, Func<Damage> get_damage, Action on_trigger)
	{
		if(pool == null)
		{
			pool = new PersistantPool<Trap>(this, 0, delegate (Trap p)
			{
				p.pool = pool;
			});
		}

		var trap = pool.pop();

		trap.start_move(start, end, fly_time);
		trap.is_triggered = false;
		// The sensor stays off while flying so the trap cannot fire before stop enables it.
		trap.sensor.enabled = false;
		trap.get_damage = get_damage;
		trap.on_trigger = on_trigger;
		// Sorting is taken from the landing point's y plus sorting_offset, so the trap is drawn as
		// it will sit at rest during the whole flight.
		trap.sorting.sortingOrder = GM.scene.get_sorting_order(end.y) + sorting_offset;


		trap.gameObject.SetActive(true);

		trap.animator.Play(fly_hash, 0, 0f);

		return trap;
	}

	public override void update_frame()
	{
		base.update_frame();

		if(!is_moving && is_triggered)
		{
			// With recharge_time 3 and a trigger at time 10, the sensor is enabled again on the
			// first frame after time 13.
			if(trigger_time + recharge_time < timeline.time)
			{
				is_triggered = false;
				sensor.enabled = true;

				animator.Play(open_hash);
			}
		}
	}

	private void trigger()
	{
		GM.sounds.play(trigger_snd);

		animator.Play(hit_hash, 0, 0f);
		sensor.enabled = false;
		is_triggered = true;
		trigger_time = timeline.time;

		// Damage comes from the supplied callback at the moment of the blast, not at launch.
		var dmg = get_damage();

		var aoe = GM.scene.aoe.get_results(position, explosion_radius);

		for(int i = 0; i < aoe.count; ++i)
		{
			var unit = aoe.results[i].gameObject.GetComponent<Unit>();

			if(unit != null)
			{
				unit.take_damage(dmg);
			}
		}

		if(on_trigger != null)
		{
			on_trigger();
		}
	}

	public override void stop()
	{
		base.stop();

		sensor.enabled = true;
		animator.Play(open_hash, 0, 0f);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		var unit = other.GetComponent<Unit>();

		if(unit != null && !unit.flying_monster)
		{
			if(unit.overlap_depth(position, width))
			{
				trigger();
			}
		}
	}

	public void remove()
	{
		gameObject.SetActive(false);

		// Every instance created through launch gets pool from the pool callback.
		pool.push(this);
	}

	public void clear_pool()
	{
		if(pool != null)
		{
			pool.clear();
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;

		float half_size = 1f;

		var position = transform.position;

		// Two horizontal lines two units long mark a band width wide centred on the trap's y, the
		// width passed to overlap_depth.
		Gizmos.DrawLine(new Vector3(position.x - half_size, transform.position.y + (width / 2f), 0), new Vector3(position.x + half_size, transform.position.y + (width / 2f), 0));
		Gizmos.DrawLine(new Vector3(position.x - half_size, transform.position.y - (width / 2f), 0), new Vector3(position.x + half_size, transform.position.y - (width / 2f), 0));

		GizmoUtils.draw_circle(transform.position, explosion_radius, Color.yellow);
	}
}
