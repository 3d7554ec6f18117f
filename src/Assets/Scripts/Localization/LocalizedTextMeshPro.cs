/*
 * TextMeshPro component that registers with LocalController on Start and writes the resolved
 * localized string into its text field on every data update.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshPro : MonoBehaviour, ILocalizable {
    [SerializeField]
    LocalizedString text;
    [SerializeField, HideInInspector]
    TMP_Text text_field;

    public void on_data_update() {
        text_field.text = text.value;
    }
    public void set_string(LocalizedString value) {
        text = value;
        on_data_update();
    }
    void Start() {
        LocalController.add_object(this);
    }
    private void OnDestroy() {
        LocalController.remove_object(this);
    }
    /// <summary>
    /// OnValidate runs in the editor, so the field is found there and serialized, hidden from the
    /// inspector.
    /// </summary>
    private void OnValidate() {
        if (text_field == null)
            text_field = GetComponent<TMP_Text>();
    }
}
