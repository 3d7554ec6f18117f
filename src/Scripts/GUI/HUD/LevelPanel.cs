/*
 * Shows the current level in a localized label. It subscribes to GM.on_level_data_change for its
 * lifetime and rewrites the text only when the level differs from the last one shown.
 */
using UnityEngine;
using TMPro;

public class LevelPanel : GUIElement {
    [SerializeField] private TMP_Text text_field;
    [SerializeField] private LocalizedString label_text;

    int current_level;

    private void Awake() {
        GM.on_level_data_change.add(update_level);
    }
    private void OnDestroy() {
        GM.on_level_data_change.remove(update_level);
    }

    public override void init() {
        base.init();
        set_level(GM.current_level);
    }

    void update_level() {
        int level = GM.current_level;
        if (current_level != level)
            set_level(level);
    }

    void set_level(int level) {
        current_level = level;
        // The localized value serves as the format pattern and receives the level as argument 0.
        text_field.text = string.Format(label_text.value, level.ToString("F0"));
    }
}
