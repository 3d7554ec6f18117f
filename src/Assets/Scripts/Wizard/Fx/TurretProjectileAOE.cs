/*
 * A straight-flying shot that explodes on the first enemy collider in its path, damaging each
 * Monster within radius and reporting the hits. The scene instance is a template: launch pops a
 * pooled copy, aims it from the template's position toward the target and activates it. Copies
 * raycast their full step each frame, so a fast shot cannot pass through a target between frames.
 * After exploding, a copy lingers remove_time seconds for the effect before finish returns it, and
 * a copy leaving the scene bounds counts as a miss and returns at once.
 */
using System;
using UnityEngine;


public class TurretProjectileAOE : CustomBehaviour {
	[SerializeField] private float speed = 0;
	[SerializeField] private float angle_offset = 0;
	[SerializeField] private GameObject view = null;
	[SerializeField] private ParticleSystem boom = null;
	[SerializeField] private EffectScaler boom_scale = null;
	[SerializeField] private AudioSet boom_snd = null;
	[SerializeField] private float remove_time = 0;
	
	protected bool is_active = false;
	protected Vector3 position = default(Vector3);
	protected Vector3 direction = default(Vector3);

	private Damage damage = default(Damage);
	private float hit_time = 0;
	private float radius = 0;
	private bool is_moving = false;
	private Action<AOEResult, Vector3> on_explode = null;

	protected Pool<TurretProjectileAOE> pool = null;

	public void launch (Vector3 target_point, float radius, Damage damage, Action<AOEResult, Vector3> on_explode) {
		if (pool == null) {
			pool = new Pool<TurretProjectileAOE>(this, 0, delegate (TurretProjectileAOE p) {
				p.pool = pool;
				p.transform.localScale = transform.localScale;
				p.gameObject.SetActive(false);
			});
		}
		var p =  pool.pop();
		// Nothing is launched when pop gives no copy.
		if (p != null) {
			var pos = transform.position; 
			p.on_explode = on_explode;
			p.damage = damage;
			var dir = target_point - pos;
			dir.z = 0;
			dir = dir.normalized;
			var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			// The angle is taken before this fallback, so a target at the launcher gives angle 0
			// and a rightward direction.
			if (dir.x == 0 && dir.y == 0) dir.x = 1;
			p.direction = dir;
			p.position = pos;
			p.transform.position = pos;
			p.radius = radius;
			p.boom.gameObject.SetActive(false);
			p.view.gameObject.SetActive(true);
			p.transform.eulerAngles = new Vector3(0f, 0f, angle + angle_offset);
			p.gameObject.SetActive(true);
			p.is_moving = true;
			p.is_active = true;
		}
	}

	public override void update_frame () {
		if (!is_active) return;
		if (is_moving) move();
		else if (hit_time + remove_time < timeline.time) finish();
	}

	protected virtual void move () {
		var length = speed * timeline.delta_time;
		var hit = Physics2D.Raycast(position, direction, length, GameParams.instance.enemy_mask);
		if (hit.collider != null) {
			// A hit snaps the position to the contact point, so the blast is centred where the
			// shot struck.
			position = hit.point;
			explode();
 		} else {
			position += direction * length;
		}
		// The is_moving check skips the bounds test after an explosion in this frame, so a hit is
		// never also counted as a miss.
		if (is_moving && !Matan.point_in(GM.scene.bounds, position)) {
			GM.weapon_miss();
			is_moving = false;
			finish();
		}
		transform.position = position;
	}

	public void explode () {
		is_moving = false;
		hit_time = timeline.time;
		GM.sounds.play(boom_snd);
		if (boom_scale != null) boom_scale.set_scale(radius);
		boom.gameObject.SetActive(true);
		boom.Play();
		view.SetActive(false);
		var results = GM.scene.aoe.get_results(position, radius);
		for (int i = 0; i < results.count; i++) {
			// Only colliders with a Monster take damage, but on_explode still receives every
			// collider found.
			var target = results.results[i].gameObject.GetComponent<Monster>();
			if (target != null) target.take_damage(damage);
		}
		if (on_explode != null) on_explode.Invoke(results, position);
	}

	protected virtual void finish () {
		is_active = false;
		gameObject.SetActive(false);
		pool.push(this);
	}


	public void clear () {
		if (pool != null) pool.clear();
	}
}
