/*
 * A condition that passes once the total kill count reaches count; its localized description is
 * formatted with count as text.
 */
using System.Text;
using UnityEngine;

public class KillsPredicate : ParameterPredicate
{
    [SerializeField] double count;

    public override bool check()
    {
        return GM.data.kills.get_total() >= count;
    }

    public override string get_tag()
    {
        return "kills";
    }

    public override void append_description(StringBuilder string_builder)
    {
        string_builder.AppendFormat(description.value, count.ToString());
    }
}
