/*
 * A tutorial tip that becomes ready once the first mastery button exists and is unlocked. While
 * shown, it holds the main layer paused and puts its hover marker on the button's tween target. It
 * finishes when that button is clicked.
 */
using UnityEngine;
using Core;

public class MasteryTutorial : TutorialTip
{
    [SerializeField]
    Transform hover;
    MasteryButton button;

    HoverTween tween;

    private void OnEnable()
    {
        // button and tween are cached by is_ready, which must run before this tip is activated.
        if (button != null) button.on_click.add(finish);
        if (tween != null)
        {
            hover.SetParent(tween.targets[0]);
            hover.transform.localPosition = Vector2.zero;
        }

        // Pausing here is matched by pause(false) in OnDisable, so the layer is paused exactly
        // while the tip is visible.
        Layer.main.pause(true);
    }
    private void OnDisable()
    {
        if (button != null) button.on_click.remove(finish);
        Layer.main.pause(false);
    }
    public override bool is_ready()
    {
        // Re-queried on each check, so the button is the first one at the moment the tip becomes
        // ready.
        button = GM.scene.gui.mastery_panel.get_mastery_button(0);
        bool ret = button != null && !button.locked;
        if (ret) tween = button.GetComponent<HoverTween>();
        return ret;
    }
    public override void finish()
    {
        // Moving the hover back under this object before deactivating stops it from staying on the
        // button.
        hover.transform.SetParent(transform);
        base.finish();
    }
}
