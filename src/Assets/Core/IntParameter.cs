/*
 * Integer twin of FloatParameter. It keeps the current value and the highest value ever set;
 * change_value routes through set_value, so every increase that passes max raises it.
 */
using UnityEngine;
using System;

[Serializable]
public struct IntParameter
{
    [SerializeField]
    private int current;
    [SerializeField]
    private int max;

    public IntParameter(int value)
    {
        current = max = value;
    }

    public void set_value(int value)
    {
        current = value;
        if (value > max)
        {
            max = value;
        }
    }

    public void change_value(int delta)
    {
        set_value(current + delta);
    }

    public int get_value()
    {
        return current;
    }

    public int get_max()
    {
        return max;
    }
}
