/*
 * The integer counterpart of MutableDouble, with float modifiers. The value starts at the default,
 * is scaled by each multiplicative modifier with rounding after every step, then gets each
 * additive amount rounded and added. Modifiers sit in two head-inserted doubly linked lists;
 * adding or disabling one recalculates, and disabling a head calls first_removed. reset and
 * recalculate are virtual so subclasses can replace them.
 */
using System;
using UnityEngine;

[Serializable]
public class MutableInt
{
    [SerializeField]
    int default_value;

    /// <summary>
    /// Saved with the object but hidden in the Inspector, and overwritten on each recalculation.
    /// </summary>
    [SerializeField, HideInInspector]
    public int value;
    Modifier mult;
    Modifier add;

    public MutableInt(int _default_value = 0)
    {
        default_value = _default_value;
        value = default_value;
    }

    /// <summary>
    /// Reports the unmodified default as a float.
    /// </summary>
    public float max { get { return default_value; } }

    public virtual void reset()
    {
        // The value is set first, but each disable below recalculates again, ending at the default
        // once both lists are empty.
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

    protected virtual void recalculate()
    {
        value = default_value;
        // Newest multipliers apply first, rounding at each step. Example: default 2 with two 1.2
        // multipliers gives 2.4 → 2, then 2.4 → 2, ending at 2 rather than the unrounded 2.88.
        var h = mult; while (h != null) { value = Mathf.RoundToInt(value * h.value); h = h.next; }
        // Each additive amount is rounded on its own, so two addends of 0.4 add nothing.
        h = add; while (h != null) { value += Mathf.RoundToInt(h.value); h = h.next; }
    }

    public void add_multiplicative_mod(Modifier mod)
    {
        if (mod.in_queue)
        {
            Debug.LogError("modifier allready in queue");
            return;
        }
        mult = mod.add_to_queue(mult, this);
        recalculate();
    }

    public void add_additive_mod(Modifier mod)
    {
        if (mod.in_queue)
        {
            // Reads the current owner's value through the public mutable field, for the log
            // message.
            Debug.LogError("modifier allready in queue " + mod.mutable.value);
            return;
        }
        add = mod.add_to_queue(add, this);
        recalculate();
    }

    public void first_removed(Modifier mod)
    {
        if (mod == mult)
            mult = mult.next == null ? null : mult.next;
        else if (mod == add)
            add = add.next == null ? null : add.next;
        else
            Debug.LogError("unregistered first");
    }

    [Serializable]
    public class Modifier
    {
        /// <summary>
        /// A float, so multipliers can be fractional while the result stays an integer.
        /// </summary>
        public float value;

        [NonSerialized]
        public Modifier next = null;
        [NonSerialized]
        public Modifier prev = null;

        [NonSerialized]
        public MutableInt mutable = null;

        public Modifier(float _value = 0)
        {
            value = _value;
        }

        public bool in_queue { get { return mutable != null; } }

        public void disable()
        {
            if (mutable == null) return;

            if (prev == null)
                mutable.first_removed(this);
            else
                prev.next = next;

            if (next != null)
                next.prev = prev;

            next = prev = null;

            // recalculate is virtual, so a subclass override runs here too.
            mutable.recalculate();
            mutable = null;
        }

        public Modifier add_to_queue(Modifier head, MutableInt mut)
        {
            mutable = mut;
            if (head != null)
            {
                next = head;
                head.prev = this;
            }

            return this;
        }
    }
}
