/*
 * Passes when the saved skills contain the configured skill; the description is formatted with the
 * skill's localized name.
 */
using System.Text;
using UnityEngine;

public class SkillPredicate : ParameterPredicate
{
    [SerializeField] SkillModel model;

    public override bool check()
    {
        return GM.data.skills.has(model.tid);
    }

    public override string get_tag()
    {
        return "has_skill";
    }

    public override void append_description(StringBuilder string_builder)
    {
        string_builder.AppendFormat(description.value, model.get_local_name());

    }
}
