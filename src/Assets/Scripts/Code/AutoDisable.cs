/*
 * Turns its GameObject off disable_time seconds after each enable, through a delayed Invoke of
 * hide.
 */
using UnityEngine;


public class AutoDisable : MonoBehaviour {
	[SerializeField] private float disable_time = 0;

	private void OnEnable () {
		Invoke("hide", disable_time);
	}

	private void hide () {
		gameObject.SetActive(false);
	}
}
