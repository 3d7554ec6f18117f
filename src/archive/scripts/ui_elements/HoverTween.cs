/*
 * Hover effect. build_tween records each target's local position and scale. set_state moves each
 * target by offset times t and scales it by a factor going from 1 to scale. select plays forward
 * and diselect plays backward.
 */
using UnityEngine;

public class HoverTween : ButtonTween
{
    public Transform[] targets;
    [SerializeField] Vector3 offset;
    [SerializeField] float scale = 1.1f;

    /// <summary>
    /// Baselines indexed like targets; build_tween must run before set_state, and again after
    /// targets change.
    /// </summary>
    Vector3[] positions;
    Vector3[] scales;

    public override void build_tween()
    {
        positions = new Vector3[targets.Length];
        scales = new Vector3[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            positions[i] = targets[i].localPosition;
            scales[i] = targets[i].localScale;
        }
    }

    public override void set_state(float t)
    {
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].localPosition = positions[i] + offset * t;
            // At t = 0.5 with scale 1.1, the factor is 1.05.
            targets[i].localScale = scales[i] * Mathf.Lerp(1, scale, t);
        }
    }

    protected override void select()
    {
        start_forward();
    }

    protected override void diselect()
    {
        start_backward();
    }
}
