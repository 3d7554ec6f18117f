/*
 * Builds the hotbar. init creates one ActiveAbilityIcon for each of the AbilitySave.max_slots
 * slots under the grid. It then keeps them in sync with GM.data.abilities by listening for
 * single-slot changes and for slot-count changes. Slots past the current count are hidden, and
 * grid.rebuild lays out the visible ones again.
 */
using UnityEngine;

public class ActiveAbilityPanel : GUIElement {
    [SerializeField] ActiveAbilityIcon slot_prefab;
    [SerializeField] UIGrid grid;

    ActiveAbilityIcon[] slots;

    private void OnDestroy() {
        // Guards teardown for the case where GM.data is already gone; the subscriptions are
        // removed only while it exists.
        if (GM.data != null) {
            GM.data.abilities.on_slot_changed.remove(update_slot);
            GM.data.abilities.slot_count_changed.remove(rebuild);
        }
    }

    public override void init() {
        GM.data.abilities.on_slot_changed.add(update_slot);
        GM.data.abilities.slot_count_changed.add(rebuild);
        base.init();
        slots = new ActiveAbilityIcon[AbilitySave.max_slots];
        for (int i = 0; i < slots.Length; i++) {
            slots[i] = Instantiate(slot_prefab, grid.transform);
            // Hotkeys are one-based, so slot 0 shows 1 and slot 1 shows 2.
            slots[i].set_hotkey(i + 1);
            slots[i].set_index(i);
        }
        rebuild();
    }

    public override void rebuild() {
        for (int i = 0; i < slots.Length; i++) {
            update_slot(i);
        }
        // The layout is rebuilt after all slots are updated, because update_slot may have shown or
        // hidden some of them.
        grid.rebuild();
    }

    void update_slot(int index) {
        if (index < GM.data.abilities.current_count) {
            if (!slots[index].gameObject.activeSelf)
                slots[index].gameObject.SetActive(true);

            slots[index].set_ability(GM.data.abilities.get_active(index));
        } else {
            slots[index].gameObject.SetActive(false);
        }
    }

    public ActiveAbilityIcon[] get_slots() {
        return slots;
    }

    public void show_cd_effect() {
        for (int i = 0; i < slots.Length; i++) {
            if(slots[i].gameObject.activeInHierarchy)
                slots[i].show_cd_effect();
        }
    }
}
