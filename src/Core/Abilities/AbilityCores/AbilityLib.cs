/*
 * Registry that maps ability-core names to constructor functions. Each instance adds itself to the
 * static dictionary when created, so a duplicate name makes Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class AbilityLib
{
    private static readonly Dictionary<string, AbilityLib> collection = new Dictionary<string, AbilityLib>();
    public readonly Func<Ability, AbilityCore> constructor;

    private AbilityLib(string _name, Func<Ability, AbilityCore> _constructor)
    {
        name = _name;
        constructor = _constructor;
        collection.Add(name, this);
    }

    public string name { get; private set; }

    /// <summary>
    /// Logs and returns null for an unknown label; otherwise builds a new core for the given
    /// Ability.
    /// </summary>
    public static AbilityCore get_core(string label, Ability controller)
    {
        AbilityLib result;
        if (collection.TryGetValue(label, out result))
        {
            return result.constructor(controller);
        }
        Debug.Log("error cannot find ability core " + label);
        return null;
    }

    /// <summary>
    /// Unlike get_core, an unknown name throws InvalidCastException.
    /// </summary>
    public static explicit operator AbilityLib(string str)
    {
        AbilityLib result;
        if (collection.TryGetValue(str, out result))
        {
            return result;
        }
        throw new InvalidCastException();
    }
}
