/*
 * Shows one sprite from a list; out-of-range indices clamp, so with three sprites index 5 picks
 * the last and -1 the first.
 */
using UnityEngine;

public class SpriteSelector : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer target;

    [SerializeField]
    Sprite[] sprites;

    public void select(int index)
    {
        index = Mathf.Clamp(index, 0, sprites.Length - 1);
        target.sprite = sprites[index];
    }
}
