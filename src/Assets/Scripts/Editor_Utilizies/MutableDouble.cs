/*
 * A serializable double whose value is (default plus the sum of additive modifiers) times the
 * product of multiplicative modifiers. Modifiers sit in two doubly linked lists, and each new one
 * is pushed at the head. Adding or disabling a modifier recalculates the value; disabling a list
 * head calls first_removed so this owner moves its head pointer. A modifier can be in one list at
 * a time, tracked by its owner reference.
 */
using System;
using UnityEngine;

[Serializable]
public class MutableDouble
{
    [SerializeField]
    double default_value;

    /// <summary>
    /// value is derived, so a direct write is lost at the next recalculate, reset or read.
    /// </summary>
    [HideInInspector]
    public double value;
    Modifier mult;
    Modifier add;
    /// <summary>
    /// These cached totals are used by modify. Their starting values of 1 and 0 pass an unmodified
    /// number through unchanged.
    /// </summary>
    double mult_mod;
    double add_mod;

    public MutableDouble(double _default_value = 0)
    {
        default_value = _default_value;
        value = default_value;
        mult_mod = 1;
        add_mod = 0;
    }

    public void reset()
    {
        // Each list is emptied from its second node until only the head remains, then the head
        // itself is disabled. Every disable triggers a recalculation.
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
        // Leaves both lists empty, and the totals and value below return to their unmodified
        // state.
        add = mult = null;

        mult_mod = 1;
        add_mod = 0;
        value = default_value;
    }

    protected void recalculate()
    {
        var h = mult;
        mult_mod = 1;
        while (h != null)
        {
            mult_mod *= h.value;
            h = h.next;
        }
        h = add;
        add_mod = 0;
        while (h != null)
        {
            add_mod += h.value;
            h = h.next;
        }

        // Additions come before multiplication, unlike DoubleParam. Example: default 10, addends 5
        // and −2, multipliers 2 and 1.5 give (10 + 3) × 3 = 39.
        value = (default_value + add_mod) * mult_mod;
    }

    public double modify(double value)
    {
        // Uses the totals from the last recalculate or read: with the totals above, modify(4)
        // gives (4 + 3) × 3 = 21.
        return (value + add_mod) * mult_mod;
    }

    public void add_multiplicative_mod(Modifier mod)
    {
        // A modifier already in a list is logged and ignored, so one object can't be counted
        // twice.
        if (mod.in_queue)
        {
            Debug.Log("modifier allready in queue");
            return;
        }
        // The new modifier becomes the head, linked in front of the old one.
        mult = mod.add_to_queue(mult, this);
        recalculate();
    }

    public void add_additive_mod(Modifier mod)
    {
        if (mod.in_queue)
        {
            Debug.Log("modifier allready in queue");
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

    /// <summary>
    /// Besides building the text, this recomputes the totals and the value. The result starts with
    /// the value, followed by each modifier and each list's total.
    /// </summary>
    public string read()
    {
        string text = "mult: ";
        var h = mult;
        mult_mod = 1;
        while (h != null)
        {
            // F0 shows whole numbers only, so 1.5 is listed as 2.
            text += h.value.ToString("F0") + " ";
            mult_mod *= h.value;
            h = h.next;
        }
        text += " t: " + mult_mod;
        text += "  add: ";
        h = add;
        add_mod = 0;
        while (h != null)
        {
            text += h.value.ToString("F0") + " ";
            add_mod += h.value;
            h = h.next;
        }
        text += " t: " + add_mod;

        value = (default_value + add_mod) * mult_mod;
        return value + "  " + text;
    }

    /// <summary>
    /// A list node holding one amount. Its links and owner are not serialized, so a deserialized
    /// modifier starts outside any list.
    /// </summary>
    [Serializable]
    public class Modifier
    {
        public double value;

        [NonSerialized]
        public Modifier next = null;
        [NonSerialized]
        public Modifier prev = null;

        [NonSerialized]
        private MutableDouble mutable = null;

        public Modifier(double _value = 0)
        {
            value = _value;
        }

        /// <summary>
        /// True from add_to_queue until disable finishes.
        /// </summary>
        public bool in_queue { get { return mutable != null; } }

        public void disable()
        {
            if (mutable == null) return;
            // The head has no prev, so the owner must move its head pointer. Any other node is
            // unlinked by its previous node.
            if (prev == null)
                mutable.first_removed(this);
            else
                prev.next = next;

            if (next != null)
                next.prev = prev;

            next = prev = null;

            // Recalculating after the unlink drops this amount from the totals. The owner is
            // cleared last because this call needs it.
            mutable.recalculate();
            mutable = null;
        }

        public Modifier add_to_queue(Modifier head, MutableDouble mut)
        {
            mutable = mut;
            if (head != null)
            {
                head.prev = this;
                next = head;
            }
            return this;
        }
    }
}
