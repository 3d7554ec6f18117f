/*
 * A spinning one-shot visual that show restarts from the start of its "show" animation and that
 * hides itself once remove_time seconds have passed.
 */
using UnityEngine;

public class PortalEffect : CustomBehaviour
{
	[SerializeField]
	private Animator anim;

	[SerializeField]
	private float rotation;

	[SerializeField]
	private float remove_time;

	private float angle;

	private int show_hash;

	private float life_time;

	protected override void Awake()
	{
		base.Awake();

		show_hash = Animator.StringToHash("show");
	}

	public void show()
	{
		gameObject.SetActive(true);

		anim.Play(show_hash, 0, 0f);

		life_time = 0f;
	}

	public override void update_frame()
	{
		angle += timeline.delta_time * rotation;
		transform.localEulerAngles = new Vector3(0, 0, angle);

		life_time += timeline.delta_time;

		// show resets life_time, so calling it again while visible gives a fresh remove_time.
		if(life_time > remove_time)
		{
			life_time = 0f;
			gameObject.SetActive(false);
		}
	}
}
