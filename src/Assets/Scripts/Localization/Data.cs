/*
 * ScriptableObject asset holding string groups and a serialized list of tagged strings;
 * get_strings returns the list itself, so changes by callers edit the asset's data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    public class Data : ScriptableObject {
        public StringGroups string_groups = new StringGroups();
        [SerializeField]
        List<TaggedString> strings = new List<TaggedString>();

        public List<TaggedString> get_strings() {
            return strings;
        }
    }
}
