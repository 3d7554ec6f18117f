/*
 * Draws a straight line between two points for a given time, using the instance show is called on
 * as the template of a pool built with a size of five, and returns each ray to that pool once its
 * time runs out.
 */
using UnityEngine;

public class SimpleRay : CustomBehaviour
{
	[SerializeField]
	private LineRenderer line;

	private float time;

	private float start_time;

	public PersistantPool<SimpleRay> pool;

	public void show(Vector3 start, Vector3 end, float showTIme)
	{
		if(pool == null)
		{
			pool = new PersistantPool<SimpleRay>(this, 5, delegate (SimpleRay p)
			{
				p.pool = pool;
				p.gameObject.SetActive(false);
			});
		}

		var ray = pool.pop();

		ray.line.SetPosition(0, start);
		ray.line.SetPosition(1, end);

		ray.time = showTIme;
		ray.start_time = timeline.time;

		ray.gameObject.SetActive(true);
	}

	public override void update_frame()
	{
		// A ray shown with showTIme 0.3 at time 10 is removed on the first frame after time 10.3.
		if(start_time + time < timeline.time)
		{
			remove();
		}
	}

	protected void remove()
	{
		if(pool != null)
		{
			pool.push(this);
			gameObject.SetActive(false);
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
}
