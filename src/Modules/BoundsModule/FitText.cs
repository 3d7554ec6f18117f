/*
 * Centres a TextMeshPro field on a UIBounds and sizes its rect to match, refitting on on_change.
 */
using UnityEngine;
using TMPro;

public class FitText : MonoBehaviour
{
    [SerializeField]
    UIBounds target;
    [SerializeField]
    TMP_Text text_field;

    void Start()
    {
        fit();
        target.on_change += fit;
    }

    void OnDestroy()
    {
        target.on_change -= fit;
    }

    [ContextMenu("fit")]
    void fit()
    {
        Bounds b = target.bounds;
        Vector3 s = transform.lossyScale;
        transform.position = b.center;
        // Dividing by lossyScale keeps the world size equal: a 4-wide target at scale 0.5 gives a
        // width of 8.
        text_field.rectTransform.sizeDelta = new Vector2(b.size.x / s.x, b.size.y / s.y);
    }
}
