/*
 * Passes when the level store's max value is at least value; the description format receives value
 * as text.
 */
using System.Text;
using UnityEngine;

public class LevelPredicate : ParameterPredicate
{
    [SerializeField] double value;

    public override bool check()
    {
        return GM.data.level.get_max() >= value;
    }

    public override string get_tag()
    {
        return "levels";
    }

    public override void append_description(StringBuilder string_builder)
    {
        string_builder.AppendFormat(description.value, value.ToString());
    }
}
