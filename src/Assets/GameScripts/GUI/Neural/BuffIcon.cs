/*
 * Shows one active buff with a countdown and a hover tooltip. BuffPanel assigns the buff through
 * show_buff, and update_frame on the ui layer refreshes the timer text.
 */
using UnityEngine;
using TMPro;

public class BuffIcon : CustomBehaviour
{
    [SerializeField] BoundedIcon icon;
    [SerializeField] TMP_Text timer;
    [SerializeField] Vector2 tip_origin;
    [SerializeField] Vector2 tip_pivot;

    int last_timer_value;
    bool mouse_in;

    public override Core.Layer timeline => Core.Layer.ui;

    public Buff buff { get; private set; }

    public void show_buff(Buff buff)
    {
        this.buff = buff;
        icon.set_icon(buff.model.get_icon());
        // -1 never equals seconds_left, so the first update_frame rewrites the text through
        // Numbers.convert_time.
        last_timer_value = -1;
        timer.text = buff.seconds_left.ToString();
        // Permanent buffs hide the timer.
        timer.gameObject.SetActive(!buff.model.is_permament);
    }

    public override void update_frame()
    {
        int timer = buff.seconds_left;
        // The text is rebuilt only when the whole-second value changes.
        if (timer != last_timer_value)
        {
            this.timer.text = Numbers.convert_time(timer);
            last_timer_value = timer;
        }
    }

    private void OnDisable()
    {
        // Clears a tooltip this icon opened, so an icon disabled while hovered, as BuffPanel does
        // on removal, leaves no stale tip.
        if (mouse_in)
            UI.tip.hide();
        mouse_in = false;
    }

    private void OnMouseEnter()
    {
        GenericTooltip tip = UI.tip;
        tip.start_building(5f);
        tip.add_header(buff.model.get_local_name(), GM.parameters.ability_color);
        tip.space(0.2f);
        tip.add_text(buff.model.get_description(), Color.white, 2.5f, TextAlignmentOptions.Center, FontStyles.Normal, true);
        tip.space(0.1f);
        tip.show_tip(icon.bounds, tip_pivot, tip_origin);
        mouse_in = true;
    }

    private void OnMouseExit()
    {
        mouse_in = false;
        UI.tip.hide();
    }
}
