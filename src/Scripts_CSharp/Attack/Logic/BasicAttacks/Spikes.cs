/*
 * A ground hazard that damages every interactable tracked unit, but only while at least count
 * units are tracked, at most once per hit_cd seconds. show pops a pooled copy from the template,
 * positions it and sorts each sprite by its y. Units are added on trigger entry and dropped
 * lazily: each frame one tracked unit is checked against the collider bounds padded by 0.1,
 * stepping through the list one unit per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spikes : CustomBehaviour
{
	public static int count = 3;

	public const float distance = 0.8f;

    public static float hit_cd = 2f;

	public static double damage = 1d;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private SpriteRenderer[] sprites;
	
	[SerializeField]
	private BoxCollider2D box;

	private float last_hit;

	private List<Unit> units = new List<Unit>();

	private int unit_index;

	private Bounds bounds;

	private PersistantPool<Spikes> pool;

	public Spikes show(Vector3 point)
	{
		if(pool == null)
		{
			pool = new PersistantPool<Spikes>(this, 5, delegate (Spikes p)
			{
				p.pool = pool;
				p.gameObject.SetActive(false);
			});
		}

		var spike = pool.pop();
		spike.transform.position = point;
		spike.set_bounds();
		spike.last_hit = 0f;

		for(int i = 0; i < spike.sprites.Length; ++i)
		{
			spike.sprites[i].sortingOrder = GM.scene.get_sorting_order(spike.sprites[i].transform.position.y);
		}

		spike.gameObject.SetActive(true);

		return spike;
	}

	private void set_bounds()
	{
		bounds = box.bounds;
		// Padding by 0.1 on each axis keeps units touching the edge counted as overlapping.
		bounds.size += new Vector3(0.1f, 0.1f, 0.1f);
	}

	public override void update_frame()
	{
		set_bounds();

		if(units.Count > 0)
		{
			// Wraps the round-robin index after removals or after stepping past the end.
			if(unit_index >= units.Count)
			{
				unit_index = 0;
			}

			var unit = units[unit_index];

			if(unit == null || unit.is_dead || !Matan.overlap(bounds, unit.get_bounds()))
			{
				// The index is not advanced after a removal because the next unit has shifted into
				// this slot.
				units.RemoveAt(unit_index);
			}
			else
			{
				unit_index++;
			}

			hit();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		var unit = other.gameObject.GetComponent<Unit>();
		if(unit != null && !units.Contains(unit))
		{
			units.Add(unit);
		}
	}

	private void hit()
	{
		if(units.Count >= count)
		{
			// show sets last_hit to 0, so a new spike can strike once the time exceeds hit_cd;
			// with hit_cd 2 and three units present it then strikes every 2 seconds.
			if(timeline.time > last_hit + hit_cd)
			{
				last_hit = timeline.time;
				for(int i = 0; i < units.Count; ++i)
                {
					if(Unit.is_interactable(units[i]))
					{
						units[i].take_damage(GM.get_damage(damage));
					}
				}

				anim.Play("hit", 0, 0f);
            }
		}
	}

	public void remove()
	{
		if(pool != null)
		{
			gameObject.SetActive(false);
			pool.push(this);
		}
		else
		{
			Destroy(gameObject);
		}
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
		if(units == null)
		{
			return;
		}

		set_bounds();

		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(bounds.center, bounds.size);

		for(int i = 0; i < units.Count; i++)
		{
			var u_b = units[i].get_bounds();

			Gizmos.color = Matan.overlap(bounds, u_b) ? Color.yellow : Color.red ;

			Gizmos.DrawWireCube(u_b.center, u_b.size);

		}
	}
}
