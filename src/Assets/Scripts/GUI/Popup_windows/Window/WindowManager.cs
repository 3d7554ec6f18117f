/*
 * Turns a screen blocker on and off in response to the window open and close events, and closes
 * the current window when the mouse is released over this trigger.
 */
using UnityEngine;

public class WindowManager : MonoBehaviour, ITriggerTarget {
	[SerializeField] private GameObject blocker;
	[SerializeField] private bool block_screen;

	private void Awake() {
		Window.on_window_opened.add(this.enable_blocker);
		Window.on_window_closed.add(this.disable_blocker);

		this.disable_blocker();
	}

	private void OnDestroy() {
		Window.on_window_opened.remove(this.enable_blocker);
		Window.on_window_closed.remove(this.disable_blocker);
	}

	private void enable_blocker(Window window = null) {
		if (this.block_screen) {
			this.blocker.gameObject.SetActive(true);
		}
	}

	private void disable_blocker(Window window = null) {
		// This runs after hide has released the slot, so closing a window that is not the current
		// one leaves the blocker up.
		if (!Window.has_opened_window) {
			this.blocker.gameObject.SetActive(false);
		}
	}

	public void OnMouseDown() {

	}

	public void OnMouseUp() {
		Window.close_current();
	}
}
