/*
 * An installed turret that picks a random monster inside the scene bounds, turns its gun toward it
 * and fires once the gun is aligned, the attack cooldown has passed and a loaded projectile is
 * showing. install pops a pooled copy from the template and increments the shared static count,
 * which remove decrements only for an instance still marked installed. The visible projectile
 * doubles as the ammo state: firing hides it and restarts reload_cd, and relaod shows it again
 * once the cooldown reports ready.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class Tower : CustomBehaviour
{
	public static float attack_cd;
	public static double crit_damage;
	public static double damage;
	[NonSerialized]
	public static int count;

	[SerializeField]
	private float projectile_speed = 12f;

	[SerializeField]
	private TurretProjectile projectile;

	[SerializeField]
	private SortingGroup sorting;

	[SerializeField]
	private Transform gun;

	[SerializeField]
	private ManualCooldown reload_cd;

	[SerializeField]
	private float turn_speed;

	[SerializeField]
	private AudioSet shoot_snd;

	private Unit target;
	private PersistantPool<Tower> pool;

	private float last_shoot;

	[NonSerialized]
	private bool projectile_is_init;

	[NonSerialized]
	private bool installed;

	private bool ready_to_shoot
	{
		get
		{
			return timeline.time >= last_shoot + attack_cd;
		}
	}

	public void install(Vector3 position)
	{
		if(pool == null)
		{
			pool = new PersistantPool<Tower>(this, 0, delegate (Tower p)
			{
				p.pool = pool;
			});
		}

		var tower = pool.pop();

		tower.transform.position = position;
		tower.sorting.sortingOrder = GM.scene.get_sorting_order(position.y);
		tower.gameObject.SetActive(true);
		tower.installed = true;

		// count is static, so it tallies installed towers across every pool.
		count++;
	}

	protected Unit find_target()
	{
		var army = GM.scene.spawner.get_monsters();

		if(army.Count == 0)
		{
			return null;
		}

		// One random pick per frame; if it falls outside the scene bounds the tower tries again
		// next frame.
		var t = army.random();

		if(t != null)
		{
			if(Matan.point_in(GM.scene.bounds, t.position))
			{
				return t;
			}
		}

		return null;
	}

	public override void update_frame()
	{
		reload_cd.update(timeline.delta_time);

		relaod();

		if(target == null)
		{
			target = find_target();
		}
		else if(target.is_dead)
		{
			// A dead target is cleared here and a new one is sought on the next frame.
			target = null;
		}
		else
		{
			// The gun must be within one degree of the aim point before it shoots, turning at most
			// turn_speed degrees per second.
			bool aligned = rotate_towards(target.get_aim_point(0f));

			if(aligned && ready_to_shoot && projectile.gameObject.activeSelf)
			{
				projectile.launch(target.get_aim_point(0f), GM.get_damage(damage, crit_damage));
				projectile.gameObject.SetActive(false);
				last_shoot = timeline.time;
				reload_cd.start(0);
				GM.sounds.play(shoot_snd);
			}
		}
	}

	private void relaod()
	{
		if(reload_cd.is_ready && !projectile.gameObject.activeSelf)
		{
			projectile.gameObject.SetActive(true);
		}
	}

	private void hit_target(Unit unit)
	{
		if(unit != null)
		{
			unit.take_damage(GM.get_damage(damage, crit_damage));
		}
	}

	private bool rotate_towards(Vector3 target_point)
	{
		Vector3 dir = target_point - gun.position;
		Vector3 angles = gun.eulerAngles;

		float target_angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

		var result = Mathf.MoveTowardsAngle(angles.z, target_angle, turn_speed * timeline.delta_time);

		angles.z = result;
		gun.eulerAngles = angles;

		return Mathf.Abs(Mathf.DeltaAngle(target_angle, result)) < 1f;
	}

	protected void remove()
	{
		// The installed flag keeps count from being decremented twice when remove is called again.
		if(!installed)
		{
			return;
		}

		if(pool != null)
		{
			installed = false;
			count--;
			pool.push(this);
			gameObject.SetActive(false);
			projectile.clear();
		}
		else
		{
			Destroy(gameObject);
			projectile.clear();
		}
	}

	public void clear_pool()
	{
		if(pool != null)
		{
			pool.clear();
		}

		projectile.clear();
	}
}
