/*
 * Calls update_text once on init and again each time the update_rate timer, advanced by the frame
 * delta, is ready, restarting the timer after every call.
 */
using UnityEngine;
using TMPro;

public class GemPanel : GUIElement {
    [SerializeField] private TMP_Text field;
    [SerializeField] private ManualCooldown update_rate;

    public override void init() {
        update_text();
    }

    private void Update() {
        update_rate.update(Time.deltaTime);
        if(update_rate.is_ready) {
            update_text();
            update_rate.start(0);
        }
    }

    void update_text() {
    }
}
