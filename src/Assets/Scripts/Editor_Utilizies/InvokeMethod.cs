/*
 * A delayed callback. The trigger time is fixed at construction as the layer's current time plus
 * the delay, and is_ready turns true once the layer's time reaches it. Invoker polls is_ready, and
 * the default layer is Core.Layer.main.
 */
using System;

public class InvokeMethod
{
    protected readonly float trigger_time;
    readonly Action callback;
    readonly Core.Layer layer;

    public InvokeMethod(float time, Action callback) : this(time, callback, Core.Layer.main)
    {
    }

    public InvokeMethod(float time, Action callback, Core.Layer layer)
    {
        this.callback = callback;
        this.layer = layer;
        trigger_time = layer.time + time;
    }

    public bool is_ready => layer.time >= trigger_time;

    public virtual void invoke()
    {
        callback();
    }
}
