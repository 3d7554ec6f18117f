/*
 * Sets the target's uniform scale to the given scale times ratio; with ratio 0.5, set_scale(2)
 * gives scale 1.
 */
using UnityEngine;

public class EffectScaler : MonoBehaviour
{
	[SerializeField]
	private Transform target;

	[SerializeField]
	private float ratio;

	public void set_scale(float scale)
	{
		scale *= ratio;
		target.transform.localScale = new Vector3(scale, scale, scale);
	}
}
