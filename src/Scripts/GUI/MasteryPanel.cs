/*
 * Shows a fixed row of show_count mastery buttons as a scrolling window over the player's
 * masteries, where min_index is the first mastery shown. update_list maps each button to an owned
 * mastery, to a purchase slot just past the last one, or to an empty button. scroll clamps
 * min_index; the mouse wheel over the panel's box and newly added masteries both drive it. init
 * must run first, because it creates the buttons and subscriptions that unload later removes.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class MasteryPanel : MonoBehaviour, IOnSceneUnload{
    [SerializeField] private MasteryButton button_prefab;
    [SerializeField] private UIGrid grid;
    [SerializeField] private Transform count_btn;
    [SerializeField] private UIBounds box;
    [SerializeField] private GameObject left_arrow;
    [SerializeField] private GameObject right_arrow;

    public int show_count;

    List<MasteryButton> buttons;

    int min_index;

    Bounds bounds;

    public void unload() {
        if (GM.data != null)
            GM.data.masteries.on_item_added.remove(on_mastery_added);
        GM.model_filter.on_skills_changed.remove(update_list);
    }

    public void init() {
        GM.data.masteries.on_item_added.add(on_mastery_added);
        GM.model_filter.on_skills_changed.add(update_list);
        Scenes.to_unload.Add(this);
        bounds = box.bounds;
        min_index = 0;
        buttons = new List<MasteryButton>(24);
        for (int i = 0; i < show_count; i++) {
            add_button(i);
        }
        update_list();
    }

    void update_list() {
        for (int i = 0; i < buttons.Count; i++) {
            int index = i + min_index;
            if (index < GM.data.masteries.count) {
                buttons[i].apply_mastery(index);
            } else if (index == GM.data.masteries.count && GM.model_filter.masteries.Count > 0) {
                buttons[i].set_purchase_mode(index);
            } else {
                buttons[i].clear();
            }
        }
        left_arrow.gameObject.SetActive(GM.data.masteries.count >= show_count);
        right_arrow.gameObject.SetActive(GM.data.masteries.count >= show_count);
        grid.rebuild();
    }

    void on_mastery_added(Potential mastery) {
        // The large step is clamped by scroll to the last position, so the new mastery comes into
        // view.
        scroll(9999);
    }

    public MasteryButton get_mastery_button(int index) {
        if (index >= 0 && index < buttons.Count)
            return buttons[index];
        return null;
    }

    public void scroll(int direction) {
        min_index += direction;
        // Example: 10 masteries with show_count 8 give max 2. If another mastery can still be
        // bought, max becomes 3 so the purchase button can scroll into view. Fewer masteries than
        // show_count give a negative max, which is clamped to 0.
        int max = GM.data.masteries.count - show_count;
        if (GM.data.masteries.count < MasterySave.max_mastery_count && GM.model_filter.masteries.Count > 0 && GM.data.masteries.count > 0)
            max++;
        min_index = UnityEngine.Mathf.Clamp(min_index, 0, Mathf.Max(0, max));
        update_list();
    }

    private void Update() {
        if (Matan.point_in(bounds, GM.mouse_position)) {
            if (Input.mouseScrollDelta.y != 0) {
                // Each wheel event moves the view by exactly one mastery, whatever its magnitude.
                scroll((int)UnityEngine.Mathf.Sign(Input.mouseScrollDelta.y));
            }
        }
    }

    void add_button(int mastery_index) {
        var button = Instantiate(button_prefab, grid.transform);
        button.transform.SetAsLastSibling();
        buttons.Add(button);
    }
}
