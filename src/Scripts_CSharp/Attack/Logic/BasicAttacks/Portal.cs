/*
 * A hovering emitter that turns toward the scene aim point and fires area projectiles on a
 * cooldown, and on request fires one whose hits teleport non-boss monsters back to the emitter.
 * place is called on a template: it lazily builds a pool seeded from itself, pops an instance,
 * anchors it at the point and resets its shot timer, so the first shot waits a full attack_cd.
 * Each frame update_frame bobs the position around the anchor, spins the body and turns the aim
 * angle before any shot. The entry and exit effects are detached in Awake so they stay fixed in
 * world space.
 */
using System;
using UnityEngine;

public class Portal : CustomBehaviour
{
	public static float attack_cd = 1f;

	public static double damage = 1d;
	
	public static float radius = 1f;

	[SerializeField]
	private float rotation_speed = 720f;

	[SerializeField]
	private float turn_speed = 180f;

	[Space]
	[SerializeField]
	private Transform body;

	[SerializeField]
	private TurretProjectileAOE projectile;

	[SerializeField]
	private AudioSet shoot_snd;

	[Header("Effects")]
	[SerializeField]
	private PortalEffect entry;

	[SerializeField]
	private PortalEffect exit;

	[Header("Idle motion")]
	[SerializeField]
	private float amplitude = 0.2f;

	[SerializeField]
	private float friquency = 1f;

	private Vector3 position;

	private Vector3 anchor;

	private float rotation;

	private float last_shoot;

	private bool ready_to_shoot
	{
		get
		{
			// Shots are allowed once attack_cd seconds have passed since last_shoot; with
			// attack_cd 1 and last_shoot 3, the next shot comes at time 4.
			return timeline.time >= last_shoot + attack_cd;
		}
	}

	private Vector3 angles;

	private PersistantPool<Portal> pool;

	public Action<int> on_teleport;

	protected override void Awake()
	{
		base.Awake();

		// Unparenting keeps the effects where teleport_units places them instead of following the
		// bobbing emitter, which is why OnDestroy destroys them explicitly.
		entry.transform.SetParent(null);
		exit.transform.SetParent(null);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		Destroy(entry.gameObject);
		Destroy(exit.gameObject);

		if(pool != null)
		{
			pool.clear();
		}
	}

	public Portal place(Vector3 point)
	{
		if(pool == null)
		{
			// The pool callback gives each created instance a reference to this shared pool and
			// starts it inactive, so remove on any instance returns it here.
			pool = new PersistantPool<Portal>(this, 0, delegate (Portal p)
			{
				p.pool = pool;
				p.gameObject.SetActive(false);
			});
		}

		var portal = pool.pop();

		portal.position = point;
		portal.anchor = point;

		portal.transform.position = point;
		portal.angles = portal.transform.eulerAngles;

		portal.last_shoot = timeline.time;

		portal.gameObject.SetActive(true);

		return portal;
	}

	public override void update_frame()
	{
		rotation += timeline.delta_time * rotation_speed;

		// Only y is recomputed, so the emitter bobs between anchor.y minus and plus amplitude;
		// with friquency 1 one cycle takes about 6.28 seconds.
		position.y = anchor.y + Mathf.Sin(timeline.time * friquency) * amplitude;

		rotate_towards(GM.scene.aim);

		if(ready_to_shoot)
		{
			// The unit x vector rotated by the aim angle gives a launch point one unit out along
			// the facing direction.
			Vector3 dir = Matan.rotate_vector(new Vector2(1f, 0f), angles.z * Mathf.Deg2Rad);
			projectile.launch(position + dir, radius, GM.get_damage(damage), null);
			last_shoot = timeline.time;
			GM.sounds.play(shoot_snd);
		}

		transform.position = position;
		transform.eulerAngles = angles;

		body.localEulerAngles = new Vector3(0f, 0f, rotation);
	}

	public void activate_teleport()
	{
		Vector3 dir = Matan.rotate_vector(new Vector2(1f, 0f), angles.z * Mathf.Deg2Rad);

		projectile.launch(position + dir, radius, GM.get_damage(damage), teleport_units);
	}

	private void teleport_units(AOEResult aoe, Vector3 point)
	{
		exit.transform.position = position;
		entry.transform.position = point;

		exit.show();
		entry.show();

		float rnd = 0.5f;

		for(int i = 0; i < aoe.count; ++i)
		{
			var monster = aoe.results[i].gameObject.GetComponent<Monster>();

			if(monster != null && !monster.monster_is_boss)
			{
				// Each teleported monster lands within plus or minus 0.5 of the emitter on x and y
				// and keeps its own z; on_teleport below receives the count of all results, bosses
				// included.
				monster.teleport(new Vector3(position.x + UnityEngine.Random.Range(-rnd, rnd),
					position.y + UnityEngine.Random.Range(-rnd, rnd),
					monster.position.z));
			}
		}

		if(aoe.count > 0 && on_teleport != null)
		{
			on_teleport(aoe.count);
		}
	}

	private bool rotate_towards(Vector3 target_point)
	{
		Vector3 dir = target_point - position;
		float target_angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

		var result = Mathf.MoveTowardsAngle(angles.z, target_angle, turn_speed * timeline.delta_time);

		angles.z = result;

		// Turns angles.z toward the target by at most turn_speed degrees per second and reports
		// whether the aim is within one degree of it.
		return Mathf.Abs(Mathf.DeltaAngle(target_angle, result)) < 1f;
	}

	protected void remove()
	{
		// Dropping the listener means a reused pooled instance starts with no teleport callback.
		on_teleport = null;

		if(pool != null)
		{
			projectile.clear();
			pool.push(this);
			gameObject.SetActive(false);
		}
		else
		{
			projectile.clear();
			Destroy(gameObject);
		}
	}

	public void clear_pool()
	{
		projectile.clear();

		if(pool != null)
		{
			pool.clear();
		}
	}
}
