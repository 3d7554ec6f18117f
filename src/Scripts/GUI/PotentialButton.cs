/*
 * A scroll list entry that shows one mastery with its icon, cost and level, and levels it up when
 * pressed. set_index from the scroll list binds the mastery by its index. A repeating 0.2 second
 * timer and OnEnable recheck whether gold covers the cost and tint the button to match, and
 * hovering shows the potential tooltip.
 */
using UnityEngine;
using TMPro;

public class PotentialButton : ScrollListElement {
    [SerializeField] private BoundedIcon icon;
    [SerializeField] private TintOnPress press_tween;
    [SerializeField] private ScaleOnPress scale_tween;
    [SerializeField] private TMP_Text price;
    [SerializeField] private TMP_Text level;
    [SerializeField] private Potential mastery;
    [SerializeField] private AudioSet buy_snd;

    private void Start() {
        // First check after 0.2 seconds, then every 0.2 seconds.
        InvokeRepeating("update_availability", 0.2f, 0.2f);
    }

    private void OnEnable() {
        update_availability();
    }

    public override void set_index(int index) {
        base.set_index(index);
        apply_mastery(index);
        update_availability();
    }

    void update_view() {
        price.text = Numbers.convert_cost(mastery.get_cost());
        level.text = mastery.get_level().ToString();
    }

    public void update_cost() {
        mastery.recalculate_cost();
        update_view();
    }

    public void level_up() {
        // GM.level_up_mastery reports success, and the view and sound are updated only then.
        if (GM.level_up_mastery(mastery.get_index())) {
            update_view();
            GM.sounds.play(buy_snd);
        }
    }

    public void apply_mastery(int index) {
        this.mastery = GM.data.masteries.get_by_index(index);
        // A null result leaves the previous mastery's icon and texts in place.
        if (mastery != null) {
            icon.set_icon(mastery.get_icon());
            update_view();
        }
    }

    void update_availability() {
        if (mastery != null) {
            // The tint changes only on a transition. Becoming affordable enables the press tween
            // and sets state 0; becoming unaffordable disables it and sets state 1, so pressing
            // gives no tint feedback while gold is short.
            if (GM.data.gold.get_value() >= mastery.get_cost() && !press_tween.tween_enabled) {
                press_tween.tween_enabled = true;
                press_tween.set_state(0);
            } else if (GM.data.gold.get_value() < mastery.get_cost() && press_tween.tween_enabled) {
                press_tween.tween_enabled = false;
                press_tween.set_state(1);
            }
        }
    }

    public override void pointer_down() {
        level_up();
        press_tween.start_forward();
        scale_tween.start_forward();
    }

    public override void pointer_up() {
        press_tween.start_backward();
        scale_tween.start_backward();
    }

    public override void pointer_enter() {
        if (mastery != null) {
            GM.scene.gui.potential_tip.setup_position(box.bounds, new Vector2(0, 1), new Vector2(1, 1));
            GM.scene.gui.potential_tip.show_potential(mastery);
        }
    }

    public override void pointer_exit() {
        GM.scene.gui.potential_tip.hide();
    }
}
