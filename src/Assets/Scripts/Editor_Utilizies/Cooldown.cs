/*
 * A cooldown measured with the time of the given Core.Layer rather than global time.
 */
using UnityEngine;

public class Cooldown
{
    public float time = 0.1f;

    float start_time;

    Core.Layer layer;

    public Cooldown(float time, Core.Layer layer)
    {
        this.time = time;
        this.layer = layer;
        reset();
    }

    public bool is_ready { get { return layer.time >= start_time + time; } }

    /// <summary>
    /// Returns true and restarts the cooldown only when it is ready, so each ready period can be
    /// claimed once.
    /// </summary>
    public bool trigger_check()
    {
        if (is_ready)
        {
            start();
            return true;
        }
        return false;
    }
    public void start()
    {
        start_time = layer.time;
    }

    public void reset()
    {
        // Starting from float.MinValue makes is_ready true right after construction or reset.
        start_time = float.MinValue;
    }
}
