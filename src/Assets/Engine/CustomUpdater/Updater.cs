using System.Collections.Generic;
using UnityEngine;

namespace Core {
	public static class Updater {
		static readonly List<ICustomBehavior> behaviours = new List<ICustomBehavior>();

		public static void add(ICustomBehavior behaviour) {
			if (!behaviours.Contains(behaviour))
				behaviours.Add(behaviour);
		}

		public static void update() {
			Layer.main.advance(Time.deltaTime);
			Layer.ui.advance(Time.deltaTime);
			foreach (var behaviour in behaviours.ToArray()) {
				if (!behaviour.exists) {
					behaviours.Remove(behaviour);
					continue;
				}
				var layer = behaviour.timeline;
				if (layer.is_paused || layer.pause_changed)
					behaviour.on_pause();
				if (!layer.is_paused && behaviour.can_be_updated)
					behaviour.update_frame();
			}
		}
	}
}
