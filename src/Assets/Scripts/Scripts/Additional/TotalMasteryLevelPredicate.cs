/*
 * Passes when the saved mastery_level value is at least level; the description is formatted with
 * that level.
 */
using System.Text;
using UnityEngine;

public class TotalMasteryLevelPredicate : ParameterPredicate
{
    [SerializeField] int level;

    public override string get_tag()
    {
        return "total_level";
    }

    public override bool check()
    {
        return level <= GM.data.mastery_level.get_value();
    }

    public override void append_description(StringBuilder string_builder)
    {
        string_builder.AppendFormat(description.value, level);
    }
}
