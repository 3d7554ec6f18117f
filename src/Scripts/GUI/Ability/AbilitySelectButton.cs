/*
 * Displays one ability from the player's collection as a draggable icon in the ability selection
 * window. Start wires the TouchControls events, and show_ability fills the icon and turns its
 * renderer on. The renderer's enabled flag then marks that the button holds an ability, and both
 * the tooltip on select and the pickup on drag check it.
 */
using TMPro;
using UnityEngine;

public class AbilitySelectButton : MonoBehaviour {
    [SerializeField] private TouchControls controls;
    [SerializeField] private AbilitySelectWindow window;
    [SerializeField] private BoundedIcon icon;

    [SerializeField] HoverTween hover;

    /// <summary>
    /// Index into GM.data.abilities items. It is set only by show_ability and is also passed to
    /// window.pickup_item on drag.
    /// </summary>
    int ability_index;

    private void Start() {
        controls.on_select.add(on_select);
        controls.on_diselect.add(on_diselect);
        controls.on_drag.add(start_drag);
    }

    public void show_ability(int ability_index) {
        this.ability_index = ability_index;
        icon.set_icon(GM.data.abilities.get_item(ability_index).get_icon());
        toggle_renderer(true);
    }

    public void toggle_renderer(bool t) {
        icon.get_renderer().enabled = t;
    }

    void on_select() {
        if (icon.get_renderer().enabled) {
            Ability.show_tip(UI.tip, GM.data.abilities.get_item(ability_index), icon.bounds, new Vector2(1.0f, 1.0f), new Vector2(-0.1f, 1.0f));
        }

        if (hover != null)
            hover.start_forward();
    }

    void on_diselect() {
        UI.tip.hide();
        if (hover != null)
            hover.start_backward();
    }

	void start_drag () {
        if (icon.get_renderer().enabled)
            window.pickup_item(ability_index);
	}

    public TouchControls get_controls() {
        return controls;
    }
}
