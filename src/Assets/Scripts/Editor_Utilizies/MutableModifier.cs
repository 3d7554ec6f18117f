/*
 * A generic base for parameters rebuilt from a default by two modifier lists, one multiplicative
 * and one additive; subclasses decide in recalculate how the amounts combine. MutModifier<T> is
 * the list node. add_to_queue pushes it at the head and records the owner. disable unlinks it,
 * tells the owner when it was the head, and triggers recalculate.
 */
using System;
using UnityEngine;

public abstract class Mutable<T>
{
    protected T default_value;
    public T value;

    /// <summary>
    /// Heads of doubly linked lists, newest modifier first; null when a list is empty.
    /// </summary>
    protected MutModifier<T> mult;
    protected MutModifier<T> add;

    /// <summary>
    /// Called after every add and every disable; it must rebuild value from default_value and both
    /// lists.
    /// </summary>
    public abstract void recalculate();

    public Mutable(T _default_value)
    {
        default_value = _default_value;
        value = default_value;
    }

    public void reset()
    {
        // Set first, though each disable below recalculates, so the value ends at the default once
        // the lists are empty.
        value = default_value;
        if (mult != null)
        {
            while (mult.next != null) mult.next.disable();
            mult.disable();
        }
        if (add != null)
        {
            while (add.next != null) add.next.disable();
            add.disable();
        }
        add = mult = null;
    }

    public void add_multiplicative_mod(MutModifier<T> mod)
    {
        if (mod.in_queue)
        {
            Debug.LogError("modifier allready in queue");
            return;
        }
        mult = mod.add_to_queue(mult, this);
        recalculate();
    }

    public void add_additive_mod(MutModifier<T> mod)
    {
        if (mod.in_queue)
        {
            Debug.LogError("modifier allready in queue");
            return;
        }
        add = mod.add_to_queue(add, this);
        recalculate();
    }

    public void first_removed(MutModifier<T> mod)
    {
        // Moves the head to the next node, or to null when the removed node was the only one. A
        // node that is neither head is logged.
        if (mod == mult)
            mult = mult.next == null ? null : mult.next;
        else if (mod == add)
            add = add.next == null ? null : add.next;
        else
            Debug.LogError("unregistered first");
    }
}

public class MutModifier<T>
{
    public T value;

    [NonSerialized]
    public MutModifier<T> next = null;
    [NonSerialized]
    public MutModifier<T> prev = null;

    [NonSerialized]
    private Mutable<T> mutable = null;

    public MutModifier(T _value)
    {
        value = _value;
    }

    public bool in_queue { get { return mutable != null; } }

    public void disable()
    {
        // Disabling a modifier that is not in a list does nothing.
        if (mutable == null) return;

        if (prev == null)
            mutable.first_removed(this);
        else
            prev.next = next;

        if (next != null)
            next.prev = prev;

        next = prev = null;

        // Recalculating after the unlink excludes this amount. The owner reference is cleared
        // afterwards because this call needs it.
        mutable.recalculate();
        mutable = null;
    }

    public MutModifier<T> add_to_queue(MutModifier<T> head, Mutable<T> mut)
    {
        // Recording the owner makes in_queue true, which blocks adding the node a second time.
        mutable = mut;
        if (head != null)
        {
            head.prev = this;
            next = head;
        }
        return this;
    }
}
