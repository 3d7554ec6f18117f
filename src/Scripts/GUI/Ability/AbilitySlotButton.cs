/*
 * Shows one equipped ability slot and greys it out with a lock icon while that ability is on
 * cooldown. update_slot rebuilds the icon, border and visibility from GM.data.abilities. Update
 * rechecks the cooldown every frame through update_lock for slots that hold an ability. The
 * is_locked flag remembers the current look, so materials and the lock icon change only on a
 * transition rather than on every frame.
 */
using UnityEngine;

public class AbilitySlotButton : MonoBehaviour, IAbilitySlot {
    [SerializeField] BoundedIcon icon;
    [SerializeField] BoundedIcon border;
    
    [SerializeField] Sprite slot_sprite;
    [SerializeField] Sprite empty_slot_sprite;

    [SerializeField] GameObject lock_icon;

    /// <summary>
    /// True while the greyscale material and lock icon are shown, so update_lock can skip frames
    /// where the cooldown state has not changed.
    /// </summary>
    bool is_locked;

    public int index;

    private void Update() {
        if (GM.data.abilities.is_valid_slot(index))
            update_lock();
    }

    private void update_lock() {
        var ab = GM.data.abilities.get_active(index);
        if (ab != null) {
            if (ab.cooldown.is_ready && is_locked) {
                icon.get_renderer().sharedMaterial = GM.parameters.sprite_material;
                is_locked = false;
                lock_icon.SetActive(false);
            } else if (!ab.cooldown.is_ready && !is_locked) {
                icon.get_renderer().sharedMaterial = GM.parameters.greyscale;
                lock_icon.SetActive(true);
                is_locked = true;
            }
        } else {
            // The slot has no ability, so clear any lock left from an ability that was removed
            // while it was cooling down.
            if (lock_icon.activeSelf) {
                icon.get_renderer().sharedMaterial = GM.parameters.sprite_material;
                is_locked = false;
                lock_icon.SetActive(false);
            }
        }
    }

    public void update_slot() {
        // Slots at or past current_count are hidden. For example, with current_count 3, the slot
        // with index 3 is deactivated.
        if (index < GM.data.abilities.current_count) {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            if (GM.data.abilities.is_valid_slot(index)) {
                var ab = GM.data.abilities.get_active(index);
                icon.set_icon(ab.get_icon(), ab.model.get_border_padding());
                border.set_icon(slot_sprite);
            } else {
                icon.set_icon(null);
                border.set_icon(empty_slot_sprite);
            }
            update_lock();
        } else {
            gameObject.SetActive(false);
        }
    }

    private void OnMouseEnter() {
        var ab = GM.data.abilities.get_active(index);
        if (ab != null)
            Ability.show_tip(UI.tip, ab, icon.bounds, new Vector2(1.0f, 1.0f), new Vector2(-0.1f, 1.0f));
    }

    private void OnMouseExit() {
        UI.tip.hide();
    }

    public Bounds get_bounds() {
        return icon.bounds;
    }

    public GameObject get_object() {
        return gameObject;
    }

    public int get_slot_index() {
        return index;
    }
}
