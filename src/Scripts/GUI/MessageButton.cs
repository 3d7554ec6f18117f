/*
 * Plays one popup notification. show or show_save fills the texts and icon, activates the object
 * and starts the appear animation, then an Invoker chain runs the rest in order. After apear_time
 * it drops coins if any were requested and plays the sound. After show_time it starts the
 * disappear animation, and after hide_time it deactivates itself and fires on_disable. The Invoker
 * advances only through update_frame, so the sequence follows the UI timeline.
 */
using UnityEngine;
using TMPro;

public class MessageButton : CustomBehaviour {
    /// <summary>
    /// Scales Numbers.coin_value() to give the value passed to the coin fountain.
    /// </summary>
    [SerializeField] private double coint_value = 0.5;
    [SerializeField] private Animator animator;
    [SerializeField] private float coin_time;
    [SerializeField] private float coin_force;
    [SerializeField] private float apear_time;
    [SerializeField] private float hide_time;
    [SerializeField] private BoundedIcon icon;
    [SerializeField] private TMP_Text header;
    [SerializeField] private TMP_Text content;
    [SerializeField] private Sprite save_icon;

    Invoker invoker = new Invoker(); 

    int coin_count;

    int state;

    int apear;
    int disapear;

    float show_time;

    AudioSet message_snd;

    public readonly EventDispatcher on_disable = new EventDispatcher();

    public override Core.Layer timeline { get { return Core.Layer.ui; } }

    private void Start() {
        // Animator state hashes for animator.Play, which is called with time 0 so each animation
        // restarts from its beginning.
        apear = Animator.StringToHash("apear");
        disapear = Animator.StringToHash("disapear");
    }

    public void show(string header_text, ItemModel model, Color color, AudioSet snd, float show_time, int coins = 0) {
        this.show_time = show_time;
        message_snd = snd;
        coin_count = coins;
        header.text = header_text;
        content.color = color;
        content.text = model.get_local_name();
        icon.set_icon(model.get_icon());
        gameObject.SetActive(true);
        animator.Play(apear, 0, 0);
        invoker.add(new InvokeMethod(apear_time, on_apear));
    }

    public void show_save(string header_text, Color color, AudioSet snd, float show_time) {
        this.show_time = show_time;
        coin_count = 0;
        message_snd = snd;
        header.text = header_text;
        content.color = color;
        content.text = string.Empty;
        icon.set_icon(save_icon);
        gameObject.SetActive(true);
        animator.Play(apear, 0, 0);
        invoker.add(new InvokeMethod(apear_time, on_apear));
    }

    void on_apear() {
        // Only messages shown with a positive coins argument drop coins; show_save always sets
        // zero.
        if (coin_count > 0)
            GM.drop.coin_fountaint(icon.transform.position, Numbers.coin_value() * coint_value, coin_force, coin_time, coin_count);
        GM.sounds.play(message_snd);
        invoker.add(new InvokeMethod(show_time, hide));
    }

    void on_disapear() {
        gameObject.SetActive(false);
        on_disable.dispatch();
    }

    public override void update_frame() {
        invoker.update();
    }

    void hide() {
        animator.Play(disapear, 0, 0);
        invoker.add(new InvokeMethod(hide_time, on_disapear));
    }
}
