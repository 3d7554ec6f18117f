/*
 * Tagged audio clip whose value lives in the serialized m_value field, because Unity serializes
 * fields and not properties.
 */
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggedAudioClip : TaggedValue<AudioClip> {
        [SerializeField]
        AudioClip m_value;
        public TaggedAudioClip() : base() {
            // The base constructor has already set an empty tag.
            value = null;
        }
        public TaggedAudioClip(string tag, AudioClip _value) : base(tag) {
            value = _value;
        }
        public override AudioClip value {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
