/*
 * Shows the current level as whole-number text and refreshes it on GM.on_level_data_change.
 */
using UnityEngine;
using TMPro;

public class LevelScale : GUIElement
{
    [SerializeField] TMP_Text level_field;

    double level;

    public override void init()
    {
        base.init();
        // -1 forces the first update_level call to write the text.
        level = -1;
        update_level();
        GM.on_level_data_change.add(update_level);
    }

    private void OnDestroy()
    {
        GM.on_level_data_change.remove(update_level);
    }

    void update_level()
    {
        double level = GM.data.level.get_value();
        if (this.level != level)
        {
            this.level = level;
            // F0 prints no decimals, so a level of 12 shows as "12".
            level_field.text = level.ToString("F0");
        }
    }
}
