/*
 * Shows a fraction by setting the bar's x scale, clamped to 0..1, while keeping its y and z.
 */
using UnityEngine;

public class Scale : MonoBehaviour
{
    [SerializeField] Transform bar;

    public void set_value(float value)
    {
        Vector3 s = bar.localScale;
        s.x = Mathf.Clamp(value, 0, 1);
        bar.localScale = s;
    }
}
