/*
 * Composite tween that passes build_tween and set_state to each child tween in order, so several
 * ButtonTweens share one progress value t.
 */
using UnityEngine;

public class CombinedButtonTween : ButtonTween
{
    [SerializeField] ButtonTween[] tweens;

    public override void build_tween()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].build_tween();
        }
    }

    public override void set_state(float t)
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].set_state(t);
        }
    }
}
