/*
 * A serializable min/max pair that returns a new uniformly random float between them on each read.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
    public float min;
    public float max;

    public float random_value
    {
        get
        {
            return Mathf.Lerp(min, max, UnityEngine.Random.value);
        }
    }
}
