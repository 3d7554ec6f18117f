/*
 * Button for one mastery slot, in one of two roles. In purchase mode it offers a new slot and
 * opens the masteries window on click; otherwise it shows a mastery's icon and level and buys
 * levels on click. update_frame calls update_view each frame. update_view fills a cost scale with
 * the ratio of gold to cost and enables the press tint only when that ratio reaches 1. When the
 * config's mastery mode is not int.MaxValue the cost scale is shown; otherwise a "+n" buy count is
 * shown in its place.
 */
using UnityEngine;
using TMPro;

public class MasteryButton : CustomBehaviour
{
    const string count_template = "+{0}";
    [SerializeField] TouchControls controls;
    [SerializeField] UIBounds box;
    [SerializeField] GameObject back;
    [SerializeField] BoundedIcon icon;
    [SerializeField] TintOnPress press_tween;
    [SerializeField] TMP_Text level;
    [SerializeField] TMP_Text buy_count_field;
    [SerializeField] Scale cost_scale;
    [SerializeField] AudioSet buy_snd;
    [SerializeField] HoverTween hover;
    [SerializeField] Vector2 tooltip_pivot;
    [SerializeField] Vector2 tooltip_origin;
    [SerializeField] Sprite add_mastery_icon;
    [SerializeField] LocalizedString new_mastery_msg;

    public readonly EventDispatcher on_click = new EventDispatcher();

    [System.NonSerialized]Potential mastery;
    [System.NonSerialized] bool scale_mode;
    [System.NonSerialized]int last_level;
    /// <summary>
    /// -1 matches no count, so the first update_view writes the field.
    /// </summary>
    [System.NonSerialized]int last_buy_count = -1;

    bool purchase_mode;

    int button_index;

    int click_count;

    public override Core.Layer timeline => Core.Layer.ui;

    /// <summary>
    /// True when there is no mastery or its cost is above current gold.
    /// </summary>
    public bool locked => mastery == null || mastery.get_cost() > GM.data.gold.get_value();

    void Start()
    {
        controls.on_select.add(on_select);
        controls.on_diselect.add(on_diselect);
        controls.on_click.add(on_use);
        last_level = -1;
        // Skipped when set_purchase_mode has already run, so Start does not undo the purchase
        // layout.
        if(!purchase_mode)
            set_mode(GM.data.config.get_mastery_mode() != int.MaxValue);
    }

    void set_mode(bool show_scale)
    {
        scale_mode = show_scale;
        cost_scale.gameObject.SetActive(scale_mode);
        buy_count_field.gameObject.SetActive(!scale_mode);
        level.gameObject.SetActive(true);
    }

    public void clear()
    {
        back.SetActive(false);
        purchase_mode = false;
    }

    public void set_purchase_mode(int index)
    {
        purchase_mode = true;
        button_index = index;
        back.SetActive(true);
        // The purchase layout shows the add icon and cost scale and hides the level and count
        // text.
        icon.set_icon(add_mastery_icon);
        cost_scale.gameObject.SetActive(true);
        buy_count_field.gameObject.SetActive(false);
        level.gameObject.SetActive(false);
        mastery = null;
    }

    public void apply_mastery(int index)
    {
        button_index = index;
        // A null result clears the slot.
        mastery = GM.data.masteries.get_by_index(index);
        if (mastery != null)
        {
            icon.set_icon(mastery.get_icon());
            back.SetActive(true);
            update_view();
            purchase_mode = false;
            set_mode(GM.data.config.get_mastery_mode() != int.MaxValue);
        }
        else
        {
            clear();
        }
    }

    void update_view()
    {
        if(purchase_mode)
        {
            double cost = GM.parameters.mastery_cost(button_index, 0, Potential.cost_multiplyer);
            // The cost of an empty slot depends on button_index. With 50 gold and a cost of 200
            // the scale reads 0.25, and it is capped at 1 once gold covers the cost.
            update_scale_ratio(Mathf.Min((float)(GM.data.gold.get_value() / cost), 1));
        }
        else if (mastery != null)
        {
            bool new_mode = GM.data.config.get_mastery_mode() != int.MaxValue;
            // The mode can change in config at any time, so it is checked again each frame.
            if (new_mode != scale_mode)
                set_mode(new_mode);      
            int level = mastery.get_level();
            if (level != last_level)
            {
                this.level.text = mastery.get_level().ToString();
                last_level = level;
            }
            if (!scale_mode)
            {
                int count = mastery.get_buy_count();
                if (count != last_buy_count)
                {
                    last_buy_count = count;
                    buy_count_field.text = string.Format(count_template, mastery.get_buy_count());
                }
            }               
            update_scale_ratio(Mathf.Min((float)(GM.data.gold.get_value() / mastery.get_cost()), 1));
        }
    }

    void update_scale_ratio(float r)
    {       
        cost_scale.set_value(r);
        // The tween is switched only when the ratio crosses 1, so set_state runs once per change
        // rather than every frame.
        if(r >= 1f)
        {
            if (!press_tween.tween_enabled)
            {
                press_tween.tween_enabled = true;
                press_tween.set_state(0);
            }
        }
        else
        {
            if (press_tween.tween_enabled)
            {
                press_tween.tween_enabled = false;
                press_tween.set_state(1);
            }
        }
    }


    public override void update_frame()
    {
        update_view();   
    }

    public void level_up()
    {
        // The count is read before leveling, so the floating text shows the number just bought,
        // such as "+10".
        int buy_count = mastery.get_buy_count();
        // The sound, message and refresh run only when GM.level_up_mastery reports success.
        if (GM.level_up_mastery(mastery.get_index()))
        {
            GM.sounds.play(buy_snd);
            UI.text.show_message(transform.position, string.Format(count_template, buy_count), GM.parameters.mastery_color);          
            update_view();
        }
    }

    void on_select()
    {
        if (mastery != null)
        {
            // The position is set before show_potential, so the tip opens at this button.
            GM.scene.gui.potential_tip.setup_position(box.bounds,tooltip_pivot, tooltip_origin);
            GM.scene.gui.potential_tip.show_potential(mastery);
        }
        else if (purchase_mode)
        {
            double cost = GM.parameters.mastery_cost(button_index, 0, Potential.cost_multiplyer);
            string text = string.Format(new_mastery_msg.value, Numbers.write_number(cost));
            UI.tip.show_quick_text(text, box.bounds, tooltip_pivot, tooltip_origin);
        }
    }

    void on_diselect()
    {
        click_count = 0;
        GM.scene.gui.potential_tip.hide();
        UI.tip.hide();
    }

    void on_use()
    {
        if (purchase_mode)
        {
            // A purchase slot opens the masteries window instead of buying here.
            GM.scene.gui.perk_window.show_masteries();
        }
        else if(mastery != null)
        {
            level_up();
            // Listeners are told of every click on a mastery, whether or not the level-up
            // succeeded.
            on_click.dispatch();
        }
    }
}
