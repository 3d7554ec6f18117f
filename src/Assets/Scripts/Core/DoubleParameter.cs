/*
 * Tracks a double value together with its running max, a lifetime total kept across soft resets,
 * and the net change since flush_delta last ran.
 */
using System;
using UnityEngine;

[Serializable]
public class DoubleParameter : IReset
{
    [SerializeField]
    private double current, max, total;
    [SerializeField]
    private bool total_as_sum;
    [SerializeField]
    private double delta;

    public DoubleParameter(double value, bool accumulative)
    {
        total_as_sum = accumulative;
        current = max = value;
        total = 0;
    }

    public void set_value(double value)
    {
        // Accumulates the signed change. For example, setting 5 and then 3 starting from 0 leaves
        // delta at 3.
        delta += value - current;
        current = value;
        if (value > max)
        {
            max = value;
        }
    }

    public void change_value(double delta)
    {
        set_value(current + delta);
    }

    public double get_value()
    {
        return current;
    }

    public double get_max()
    {
        return max;
    }

    public double get_total()
    {
        // With total 100 and max 40, an accumulative parameter reports 140 and a non-accumulative
        // one reports 100.
        return total_as_sum ? total + max : Math.Max(total, max);
    }

    public void soft_reset()
    {
        // Folds this run's max into total before max is zeroed, so get_total still counts the
        // finished run.
        total = get_total();
        max = 0;
        current = 0;
    }

    public void hard_reset()
    {
        max = 0;
        total = 0;
        current = 0;
    }

    public double flush_delta()
    {
        var save = delta;
        delta = 0;
        return save;
    }
}
