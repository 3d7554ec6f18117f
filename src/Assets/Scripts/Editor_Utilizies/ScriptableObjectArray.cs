/*
 * A plain holder for an array of ScriptableObject assets of one type.
 */
using UnityEngine;

public class ScriptableObjectArray<T> where T : ScriptableObject
{
    public T[] data;
}
