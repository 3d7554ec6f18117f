/*
 * Passes when the saved mastery entry for the configured potential model reaches the given level;
 * get_level and get_model expose these settings to other code.
 */
using System.Text;
using UnityEngine;

public class PotentialLevelPredicate : ParameterPredicate
{
    [SerializeField] PotentialModel model = null;
    [SerializeField] double level = 0;

    public override bool check()
    {
        var potential = GM.data.masteries.get_item(model.tid);
        // A missing entry counts as not met instead of throwing.
        return potential == null ? false : potential.get_level() >= level;
    }

    public override string get_tag()
    {
        return "potential_level";
    }

    public double get_level()
    {
        return level;
    }

    public PotentialModel get_model()
    {
        return model;
    }

    public override void append_description(StringBuilder string_builder)
    {
        // The format receives the model's localized name and the level as text.
        string_builder.AppendFormat(description.value, model.get_local_name(), level.ToString());
    }
}
