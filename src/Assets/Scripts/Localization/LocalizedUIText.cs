/*
 * UI Text component that registers with LocalController on Start and copies the resolved localized
 * string into the attached Text on every data update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This guarantees a Text exists for OnValidate to find and store.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedUIText : MonoBehaviour, ILocalizable {
    [SerializeField]
    LocalizedString text;

    [SerializeField, HideInInspector]
    Text text_field;

    public void on_data_update() {
        text_field.text = text.value;
    }
    void Start() {
        LocalController.add_object(this);
    }
    private void OnDestroy() {
        LocalController.remove_object(this);
    }
    private void OnValidate() {
        if (text_field == null)
            text_field = GetComponent<Text>();
    }
}
