/*
 * A cooldown driven by time steps passed in by the caller rather than a clock. start sets the
 * remaining time, update or reduce count it down to zero, and ratio and seconds_left report
 * progress.
 */
using System;
using UnityEngine;

[Serializable]
public class ManualCooldown
{
    [SerializeField, HideInInspector]
    float cooldown;

    public float time = 0.1f;

    public ManualCooldown()
    {
        cooldown = 0;
    }
    public ManualCooldown(float time)
    {
        this.time = time;
        cooldown = 0;
    }

    public bool is_ready { get { return cooldown <= 0; } }

    public float ratio
    {
        get
        {
            // Goes from 0 right after a full start to 1 when ready: with time 10 and 4 left, ratio
            // is 0.6.
            return Mathf.Clamp(1 - cooldown / time, 0f, 1f);
        }
    }

    public int seconds_left
    {
        get
        {
            // Rounds up, so 2.1 seconds left shows as 3.
            return Mathf.CeilToInt(cooldown);
        }
    }
    public void start(double cdr)
    {
        // cdr is a fractional reduction: time 10 with cdr 0.25 gives 7.5, and cdr of 1 or more
        // gives 0.
        cooldown = time - time * (float)cdr;
        if (cooldown < 0)
            cooldown = 0;
    }

    public void update(float delta_time)
    {
        reduce(delta_time);
    }

    public void reduce(float value)
    {
        cooldown -= value;
        if (cooldown < 0) cooldown = 0;
    }

    public void increase(float value)
    {
        // Unlike reduce, increase has no bound.
        cooldown += value;
    }

    public void reduce_to(float value)
    {
        if (cooldown > value)
            cooldown = value;
    }

    public void reset()
    {
        cooldown = 0;
    }

    public float get_cooldown() { return cooldown; }
}
