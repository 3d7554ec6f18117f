/*
 * Tagged sprite whose value is stored in the serialized m_value field, because Unity serializes
 * fields and not the property.
 */
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggedSprite : TaggedValue<Sprite> {
        [SerializeField]
        Sprite m_value;
        public TaggedSprite() : base() {
            value = null;
        }
        public TaggedSprite(string tag, Sprite _value) : base(tag) {
            value = _value;
        }
        public override Sprite value {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
