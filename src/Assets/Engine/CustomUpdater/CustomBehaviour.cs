using UnityEngine;

public abstract class CustomBehaviour : MonoBehaviour, ICustomBehavior {
	public virtual Core.Layer timeline => Core.Layer.main;
	public bool exists { get; private set; } = true;
	public bool can_be_updated => enabled && gameObject.activeInHierarchy;

	protected virtual void Awake() {
		Core.Updater.add(this);
	}

	protected virtual void OnDestroy() {
		exists = false;
	}

	public virtual void update_frame() {
	}

	public virtual void on_pause() {
	}
}
