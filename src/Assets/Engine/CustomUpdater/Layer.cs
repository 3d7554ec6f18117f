namespace Core {
	public class Layer {
		public static Layer main { get; } = new Layer();
		public static Layer ui { get; } = new Layer();

		public bool is_paused { get; private set; }
		public bool pause_changed { get; private set; }
		public float time { get; private set; }
		public float delta_time { get; private set; }

		bool last_paused;

		public void pause(bool value) {
			is_paused = value;
		}

		public void toggle_pause() {
			pause(!is_paused);
		}

		public void advance(float dt) {
			pause_changed = is_paused != last_paused;
			last_paused = is_paused;
			delta_time = is_paused ? 0f : dt;
			time += delta_time;
		}
	}
}
