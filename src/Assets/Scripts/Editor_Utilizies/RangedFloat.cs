/*
 * A serializable min/max pair. clamp only pulls each end inside the given limits; it never widens
 * the range or swaps min and max.
 */
using System;

[Serializable]
public struct RangedFloat
{
    public float min;
    public float max;

    public RangedFloat(float _min = 0, float _max = 0)
    {
        min = _min;
        max = _max;
    }

    public void clamp(float _min, float _max)
    {
        if (min < _min) min = _min;
        if (max > _max) max = _max;
    }
}
