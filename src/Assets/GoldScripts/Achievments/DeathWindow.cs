/*
 * Runs the death sequence. show stops the music, hides the tips, kills the wolf and starts
 * fade_screen, which fades in, pauses the main layer, drops the player one level with a full heal
 * and a save, fades out, then revives and opens the level-up window. Update is a fallback: 8
 * seconds after show, it stops the coroutine and runs the level drop and the revive directly.
 */
using UnityEngine;
using TMPro;

public class DeathWindow : Window
{
    [SerializeField] private Animator animator;
    [SerializeField] private TMP_Text text;
    private float save_hide_time = 8;
    private float show_time;
    private double death_level;
    private int apear;
    private int disapear;
    private bool is_active;

    public override void init()
    {
        base.init();
        this.apear = Animator.StringToHash("apear");
        this.disapear = Animator.StringToHash("disapear");
        this.is_active = false;
    }

    public override void hide()
    {
        base.hide();
        this.is_active = false;
    }

    public override void show()
    {
        // A second death while the sequence runs is ignored until hide clears is_active.
        if (is_active) { return; }
        this.is_active = true;
        base.show();
        this.show_time = Time.time;
        this.death_level = GM.data.level.get_value();
        // Deactivated here so the SetActive(true) in fade_screen restarts the animator before the
        // appear clip plays.
        animator.gameObject.SetActive(false);
        GM.sounds.stop_music();
        GM.scene.gui.potential_tip.hide();
        UI.tip.hide();
        GM.scene.wolf.die();
        this.StopAllCoroutines();
        StartCoroutine(fade_screen());
    }

    private void Update()
    {
        if (Time.time > show_time + save_hide_time)
        {
            save_exit();
        }
    }

    private System.Collections.IEnumerator fade_screen()
    {
        animator.gameObject.SetActive(true);
        animator.Play(apear, 0, 0);
        yield return new WaitForSeconds(2);
        Core.Layer.main.pause(true);
        yield return new WaitForSeconds(1);
        on_black_screen();
        animator.Play(disapear, 0, 0);
        yield return new WaitForSeconds(0.5f);
        revive();
    }

    private void save_exit()
    {
        this.StopAllCoroutines();
        on_black_screen();
        revive();
    }

    private void on_black_screen()
    {
        GM.scene.gui.remove_monster_bars();
        // The level drops only if it still equals the level recorded at death. Dying at 10 changes
        // it to 9, so a later call from save_exit compares 9 with 10 and skips a second drop.
        if (death_level == GM.data.level.get_value())
        {
            GM.change_level(GM.data.level.get_value() - 1);
            GM.data.hp.heal_normalized(1);
            GM.session.save();
        }
    }

    private void revive()
    {
        Core.Layer.main.pause(false);
        GM.scene.gui.level_up_window.show();
        GM.sounds.start_music();
        GM.scene.wolf.revive();
        this.hide();
    }
}
