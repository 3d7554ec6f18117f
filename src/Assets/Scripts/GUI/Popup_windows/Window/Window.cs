/// <summary>
/// Tracks a single current window in a static slot: show hides the window already in it, claims the
/// slot and dispatches on_window_opened, while hide releases the slot only when this window holds
/// it and then dispatches on_window_closed.
/// </summary>
public class Window : GUIElement {
	public static readonly EventDispatcher<Window> on_window_opened = new EventDispatcher<Window>();
	public static readonly EventDispatcher<Window> on_window_closed = new EventDispatcher<Window>();

	private static Window current_window;

	public static void close_current() {
		if (Window.current_window != null) {
			Window.current_window.hide();
		}
	}

	public static bool has_opened_window {
		get { return (Window.current_window != null); }
	}

	public override void show() {
		if (Window.current_window != null) {
			Window.current_window.hide();
		}

		Window.current_window = this;

		base.show();
		Window.on_window_opened.dispatch(this);
	}

	public override void hide() {
		if (Window.current_window == this) {
			Window.current_window = null;
		}

		base.hide();
		Window.on_window_closed.dispatch(this);
	}
}
