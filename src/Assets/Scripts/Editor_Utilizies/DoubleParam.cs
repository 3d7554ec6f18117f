/*
 * A double parameter whose value is the default times each multiplicative modifier, plus each
 * additive one.
 */
using UnityEngine;

public class DoubleParam : Mutable<double>
{
    public DoubleParam(double _default_value) : base(_default_value) { }

    public override void recalculate()
    {
        value = default_value;
        // Example: default 10, a multiplier of 2 and an addend of 3 give 23.
        var h = mult; while (h != null) { value *= h.value; h = h.next; }
        h = add; while (h != null) { value += h.value; h = h.next; }
    }
}
