/*
 * A pool that hands out items at random without replacement: each get_item removes and returns one
 * uniformly chosen entry from its own list built from the given items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomList<T>
{
    List<T> list;

    public RandomList(IEnumerable<T> items)
    {
        list = new List<T>(items);
    }

    public int count { get { return list.Count; } }

    public void add(T item)
    {
        list.Add(item);
    }

    public T get_item()
    {
        // On an empty list, Range(0, 0) yields 0 and the indexing throws.
        var i = UnityEngine.Random.Range(0, list.Count);
        var ret = list[i];
        list.RemoveAt(i);
        return ret;
    }
}
