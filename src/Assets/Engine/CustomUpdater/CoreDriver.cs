using UnityEngine;

public class CoreDriver : MonoBehaviour {
	void Update() {
		Core.Updater.update();
	}
}
