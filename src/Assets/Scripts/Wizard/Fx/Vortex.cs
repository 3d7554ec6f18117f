/*
 * A projectile sent from start to end that hurts along the way through periodic callbacks and
 * explodes when stopped. start_move hands the flight to the ProjectileController base. Each frame,
 * hit_rate may fire on_dot with enemies within dot_raius, and this continues while the explosion
 * lingers. stop reports enemies within explosion_radius to on_explode and swaps the flight VFX for
 * the explosion. remove_time seconds later the vortex deactivates and returns to the pool that the
 * template's launch creates.
 */
using Core;
using UnityEngine;
using UnityEngine.Rendering;
using System;
 

public class Vortex : ProjectileController {
	[SerializeField] private float speed = 1;
	[SerializeField] private ParticleSystem fly_vfx = null;
	[SerializeField] private ParticleSystem explosion_vfx = null;
	[SerializeField] private SortingGroup sorting = null;
	[SerializeField] private AudioSet boom_snd = null;
	[SerializeField] private float dot_raius = 0;
	[SerializeField] private float remove_time = 0;
	[SerializeField] private float explosion_radius = 0;

	private readonly Cooldown hit_rate = new Cooldown(1, Layer.main);
	private bool is_exploded = false;
	private float explode_time = 0;
	private Action<AOEResult> on_explode = null;
	private Action<AOEResult> on_dot = null;

	protected PersistantPool<Vortex> pool = null;

	public Vortex launch (Vector3 start, Vector3 end, float hit_cd, Action<AOEResult> on_explode, Action<AOEResult> on_dot) {
		if (pool == null) {
			pool = new PersistantPool<Vortex>(this, 0, delegate (Vortex p) {
				p.pool = pool;
			});
		}
		var p =  pool.pop();
		// Flight time is distance divided by speed; for example, 6 units at speed 2 takes 3
		// seconds.
		p.start_move(start, end, (start - end).magnitude / speed);
		// hit_cd replaces the 1 the cooldown was built with, setting the spacing of dot callbacks.
		p.hit_rate.time = hit_cd;
		p.is_exploded = false;
		p.on_explode = on_explode;
		p.on_dot = on_dot;
		// Sorting follows the destination y, so the vortex layers correctly with units at its
		// landing spot.
		p.sorting.sortingOrder = GM.scene.get_sorting_order(end.y);
		p.explosion_vfx.gameObject.SetActive(false);
		p.fly_vfx.gameObject.SetActive(true);
		p.gameObject.SetActive(true);
		return p;
	}

	public override void update_frame () {
		base.update_frame();
		if (is_exploded && explode_time + remove_time < timeline.time) remove();
		if (hit_rate.trigger_check()) on_dot.Invoke(GM.scene.aoe.get_results(position, dot_raius));
	}

	private void make_damage (float radius, Damage dmg) {
		var res = GM.scene.aoe.get_results(position, radius);
		for (int i = 0; i < res.count; i++) {
			var unit = res.results[i].gameObject.GetComponent<Unit>();
			if (Unit.is_interactable(unit)) {
				unit.take_damage(dmg);
			}
		}
	}

	public override void stop () {
		base.stop();
		is_exploded = true;
		explode_time = timeline.time;
		on_explode.Invoke(GM.scene.aoe.get_results(position, explosion_radius));
		fly_vfx.gameObject.SetActive(false);
		explosion_vfx.gameObject.SetActive(true);
		GM.sounds.play(boom_snd);
	}

	public void remove () {
		gameObject.SetActive(false);
		pool.push(this);
	}

	public void clear_pool () {
		if (pool != null) pool.clear();
	}

	/// <summary>
	/// Draws both reach circles in the editor: yellow for the explosion, magenta for the damage
	/// over time.
	/// </summary>
	private void OnDrawGizmos() {
		GizmoUtils.draw_circle(transform.position, explosion_radius, Color.yellow, 64);
		GizmoUtils.draw_circle(transform.position, dot_raius, Color.magenta, 64);
	}
}
