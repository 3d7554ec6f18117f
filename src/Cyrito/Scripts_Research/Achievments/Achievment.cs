/*
 * Represents an achievement item and builds its tooltip. show_tip sizes the tooltip to the wider
 * of the requirement and effect texts, then adds a header, the localized "requires" and "effects"
 * labels each followed by its centered text, and shows the tooltip next to the given bounds.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class Achievment : Item<AchievmentModel>
{
    const string requires = "requires";
    const string effects = "effects";

    const string group = "default";

    public Achievment(AchievmentModel model) : base(model)
    {

    }

    public static void show_tip(GenericTooltip tip, AchievmentModel model, Bounds bounds)
    {
        // Width is the larger preferred width of the two centered texts at size 2.5, e.g. 3.1 and
        // 4.0 give 4.0, so both fit.
        float x = tip.get_prefered_size(model.get_description(), 2.5f, TextAlignmentOptions.Center).x;
        x = Mathf.Max(x, tip.get_prefered_size(model.get_mod_description(), 2.5f, TextAlignmentOptions.Center).x);
        tip.start_building(x);
        tip.add_header(model.get_local_name(), GM.parameters.achievment_color);
        tip.space(0.2f);
        tip.add_text(LocalController.get_string(group, requires), GM.parameters.tip_color, GM.parameters.tip_help_size);
        tip.add_text(model.get_description(), Color.white, 2.5f, TextAlignmentOptions.Center);
        tip.space(0.2f);
        tip.add_text(LocalController.get_string(group, effects), GM.parameters.tip_color, GM.parameters.tip_help_size);
        tip.add_text(model.get_mod_description(), Color.white, 2.5f, TextAlignmentOptions.Center);
        tip.space(0.1f);
        // The two pivots set which point of the tooltip is placed at which point of the target
        // bounds.
        tip.show_tip(bounds, new Vector2(1, 1), new Vector2(-0.1f, 1));
    }
}
