/*
 * Abstract serializable base pairing a public tag with a value of type T. Subclasses store the
 * value in a field Unity can serialize.
 */
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public abstract class TaggedValue<T> {
        public string tag;
        public TaggedValue() {
            tag = string.Empty;
        }
        public TaggedValue(string _tag) {
            tag = _tag;
        }
        public abstract T value { get; set; }
    }
}
