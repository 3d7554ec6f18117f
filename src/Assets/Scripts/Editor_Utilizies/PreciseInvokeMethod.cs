/*
 * Delayed callback that receives its scheduled trigger time rather than the moment it actually
 * ran; the base callback stays null because invoke is overridden.
 */
using System;

public class PreciseInvokeMethod : InvokeMethod
{
    readonly Action<float> callback;

    public PreciseInvokeMethod(float time, Action<float> callback, Core.Layer layer) : base(time, null, layer)
    {
        this.callback = callback;
    }

    public override void invoke()
    {
        callback(trigger_time);
    }
}
