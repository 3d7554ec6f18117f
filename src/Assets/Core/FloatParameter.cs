/*
 * Holds a float's current value and the highest value it has ever had. set_value raises max
 * whenever the new value is above it, and change_value goes through set_value, so deltas update
 * max too.
 */
using UnityEngine;
using System;

[Serializable]
public struct FloatParameter
{
    [SerializeField]
    private float current;
    [SerializeField]
    private float max;

    public FloatParameter(float value)
    {
        current = max = value;
    }

    public void set_value(float value)
    {
        current = value;
        if (value > max)
        {
            max = value;
        }
    }

    public void change_value(float delta)
    {
        set_value(current + delta);
    }

    public float get_value()
    {
        return current;
    }

    public float get_max()
    {
        return max;
    }
}
