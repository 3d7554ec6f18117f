/*
 * Base for objects placed in the scene and updated on the main layer. start_placing shows the
 * pickup material, while place restores the default one, activates the object and raises
 * on_item_placed; cancel_placing only restores the material. Pausing the main layer deactivates
 * the object and resuming activates it. Releasing the mouse on a placed object while paused
 * deactivates it and raises on_item_removed.
 */
using UnityEngine;

public abstract class Placeable : MonoBehaviour, ITriggerTarget {
	public readonly EventDispatcher on_item_placed = new EventDispatcher();
	public readonly EventDispatcher on_item_removed = new EventDispatcher();
	[SerializeField] protected Collider2D selection_trigger = null;
	[SerializeField] protected RendererCollection renderers = null;
	[SerializeField] Material default_material = null;
	[SerializeField] Material pickup_material = null;

	protected bool is_active;
	protected bool placed = false;
	protected Vector3 velocity;
	protected float floor;
	protected EventDispatcher.Handler on_place;
	protected EventDispatcher.Handler on_remove;

	public abstract Placeable get_from_pull ();

	public bool can_be_updated => gameObject.activeInHierarchy;
	public Core.Layer update_layer => Core.Layer.main;

	protected virtual void Awake () {

	}

	public virtual void update_frame () {
	}

	public void setup_callbacks (EventDispatcher.Handler on_place, EventDispatcher.Handler on_remove) {
		this.on_place = on_place;
		this.on_remove = on_remove;
	}

	public virtual void on_pause () {
		if (update_layer.is_paused) {
			deactivate();
		} else {
			activate();
		}
	}

	/// <summary>
	/// Subclasses must override this to allow placing; the base always refuses.
	/// </summary>
	public virtual bool can_place () {
		return false;
	}

	public virtual void update_placing () {
	}

	public virtual void start_placing () {
		renderers.set_sprite_material(pickup_material);
		gameObject.SetActive(true);
		placed = false;
	}

	public virtual void place () {
		renderers.set_sprite_material(default_material);
		placed = true;
		activate();
		on_item_placed.dispatch();
	}

	public virtual void cancel_placing () {
		renderers.set_sprite_material(default_material);
		placed = false;
	}

	protected virtual void activate () {
		is_active = true;
	}

	protected virtual void deactivate () {
		is_active = false;
	}

	protected virtual void remove () {
		on_item_removed.dispatch();
	}

	public void OnMouseDown () {
	}

	/// <summary>
	/// Raises on_item_removed directly instead of calling remove, so overrides of remove do not run
	/// on this path.
	/// </summary>
	public void OnMouseUp () {
		if (Core.Layer.main.is_paused) {
			if (placed) {
				deactivate();
				on_item_removed.dispatch();
			}
		}
	}

	public virtual void clear_pool () {
	}
}
