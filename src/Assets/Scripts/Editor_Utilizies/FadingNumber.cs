/*
 * Holds a signed value that jumps to stronger or opposite-sign inputs and shrinks on weaker ones.
 * It decays linearly with the time elapsed whenever it is read, and it stays clamped to plus or
 * minus clamp_value.
 */
using System;
using UnityEngine;

[Serializable]
public class FadingNumber
{
    [SerializeField]
    float clamp_value;
    [SerializeField]
    float value;

    [SerializeField]
    float hold_decay = 0.85f;
    [SerializeField]
    float decay = 0.07f;

    float last_decay;
    const float value_decay_threshold = 0.0001f;

    public void reset()
    {
        value = 0;
        last_decay = Time.time;
    }

    public void set_value(float new_value)
    {
        // A nonzero input of the opposite sign replaces the value outright. Mathf.Sign returns 1
        // for zero, so a stored 0 followed by a negative input also counts as a flip.
        if (Mathf.Sign(value) != Mathf.Sign(new_value) && new_value != 0)
        {
            value = new_value;
        }
        else if (Mathf.Abs(new_value) > Mathf.Abs(value))
        {
            value = new_value;
        }
        else
        {
            // A weaker input does not replace the value but shrinks it: with hold_decay 0.85, 10
            // becomes 8.5.
            value *= hold_decay;
        }
        value = Mathf.Clamp(value, -clamp_value, clamp_value);

        last_decay = Time.time;
    }

    void decay_value()
    {
        var time_difference = Mathf.Max(0, Time.time - last_decay);
        last_decay = Time.time;

        // Example: decay 0.07 over 2 seconds gives a factor of 0.86. After about 14.3 seconds
        // without a read the factor reaches zero and the value is set to 0.
        var decay_value = 1 - (decay * time_difference);
        // Values at or below the threshold snap to 0, so tiny values do not linger.
        value = (Mathf.Abs(value) > value_decay_threshold && decay_value > 0) ? value * decay_value : 0;
    }

    public float get_value()
    {
        decay_value();
        return value;
    }
}
