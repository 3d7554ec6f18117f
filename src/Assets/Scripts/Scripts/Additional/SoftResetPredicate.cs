/*
 * Passes once the saved reset count reaches count, so count 3 holds from the third reset on; the
 * description shows count.
 */
using System.Text;
using UnityEngine;

public class SoftResetPredicate : ParameterPredicate
{
    [SerializeField] int count;    

    public override string get_tag()
    {
        return "soft_resets";
    }

    public override bool check()
    {
        return count <= GM.data.resets;
    }

    public override void append_description(StringBuilder string_builder)
    {
        string_builder.AppendFormat(description.value, count);
    }
}
