/*
 * Reuses instances of a prefab component. create instantiates an item, records it and runs
 * on_create. push deactivates an item and stacks it as free, and pop returns a free item or
 * creates a new one, then activates it. The constructor prebakes items straight onto the free
 * stack, and items tracks every instance until clear destroys them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Pool<T> where T : Component {
    readonly T prefab;
    readonly Action<T> on_create;
    readonly List<T> items = new List<T>();
    readonly Stack<T> free = new Stack<T>();

    public Pool(T prefab, int prebake_count, Action<T> on_create) {
        this.prefab = prefab;
        this.on_create = on_create;
        for (int i = 0; i < prebake_count; i++)
            push(create());
    }

    /// <summary>
    /// Counts live items whose own active flag is set; destroyed ones compare equal to null in
    /// Unity and are skipped.
    /// </summary>
    public int active_count => items.Count(item => item != null && item.gameObject.activeSelf);

    protected virtual T create() {
        var item = Object.Instantiate(prefab);
        items.Add(item);
        on_create(item);
        return item;
    }

    public T pop() {
        T item = null;
        // Free entries destroyed elsewhere read as null and are discarded until a live one turns
        // up or the stack runs out.
        while (item == null && free.Count > 0)
            item = free.Pop();
        if (item == null)
            item = create();
        item.gameObject.SetActive(true);
        return item;
    }

    public void push(T item) {
        item.gameObject.SetActive(false);
        free.Push(item);
    }

    public void clear() {
        // The copy lets items be emptied before the destroy loop runs.
        var all = items.ToArray();
        items.Clear();
        free.Clear();
        foreach (var item in all) {
            if (item != null)
                Object.Destroy(item.gameObject);
        }
    }
}
