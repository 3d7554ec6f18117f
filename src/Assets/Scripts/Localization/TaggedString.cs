/*
 * Tagged string whose value is stored in the serialized m_value field, because Unity serializes
 * fields and not the property.
 */
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggedString : TaggedValue<string> {
        [SerializeField]
        string m_value;
        public TaggedString() : base() {
            // A default instance has an empty tag and an empty value.
            value = string.Empty;
        }
        public TaggedString(string tag, string _value) : base(tag) {
            value = _value;
        }
        public override string value {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
