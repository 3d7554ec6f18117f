/*
 * Serializable reference to one string by group and tag. It resolves its index through
 * LocalController on first read and caches it.
 */
using UnityEngine;

[System.Serializable]
public class LocalizedString {
    [SerializeField]
    string group;
    [SerializeField]
    string tag;
    /// <summary>
    /// Not serialized, so after deserialization the index starts unresolved at -1.
    /// </summary>
    [System.NonSerialized]
    int index = -1;
    public LocalizedString() {
        tag = string.Empty;
        group = string.Empty;
    }
    public LocalizedString(string _group, string _tag) {
        tag = _tag;
        group = _group;
    }

    public string value {
        get {
            // The error indices are non-negative, so a failed lookup is cached as well and not
            // retried.
            if (index < 0)
                fetch();
            return LocalController.get_string(index);
        }
    }

    void fetch() {
        index = LocalController.get_string_index(group, tag);
    }
}
