/*
 * A serializable integer range that returns a random value between min and max, inclusive, rounded
 * from a random float.
 */
using System;
using UnityEngine;

[Serializable]
public class IntRange
{
    public int min;
    public int max;

    public int random_value
    {
        get
        {
            return Mathf.RoundToInt(Mathf.Lerp(min, max, UnityEngine.Random.value));
        }
    }
}
