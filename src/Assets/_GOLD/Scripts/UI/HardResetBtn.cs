/*
 * Start-new-game button that must be clicked click_count times in quick succession. Each click
 * lowers the shown count, and update_frame, on the ui layer's clock, restores one every click_cd
 * seconds without a click. With a click_count of 3, the third quick click starts a new game.
 */
using UnityEngine;
using TMPro;

public class HardResetBtn : CustomBehaviour
{
    [SerializeField] private TMP_Text text_field;
    [SerializeField] private int click_count;
    [SerializeField] private float click_cd;
    [SerializeField] private LocalizedString message;

    private int clicks;
    private float last_click;

    public override Core.Layer timeline
    {
        get
        {
            return Core.Layer.ui;
        }
    }

    void OnEnable()
    {
        this.last_click = float.MinValue;
        this.clicks = click_count;
        update_text();
    }

    public override void update_frame()
    {
        if (clicks < click_count && timeline.time > last_click + click_cd)
        {
            clicks++;
            last_click = timeline.time;
            update_text();
        }
    }

    public void on_click()
    {
        // The click that would take the count from 1 to 0 locks the screen and starts a new game
        // instead.
        if (clicks > 1)
        {
            last_click = timeline.time;
            clicks--;
            update_text();
        }
        else
        {
            GM.scene.gui.lock_screen();
            GM.session.start_new_game();
        }
    }

    private void update_text()
    {
        text_field.text = string.Format(message.value, clicks.ToString());
    }
}
