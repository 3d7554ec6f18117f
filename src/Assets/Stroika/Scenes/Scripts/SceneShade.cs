/*
 * Tints a sprite from white toward shade by t, with t = 0.5 giving the midpoint, and hides it when
 * t is 0 or less.
 */
using UnityEngine;

public class SceneShade : MonoBehaviour {

    [SerializeField] SpriteRenderer sprite;
    [SerializeField] Color shade = Color.white;

    public void set_state(float t) {
        if (t <= 0f) {
            sprite.gameObject.SetActive(false);
        } else {
            sprite.gameObject.SetActive(true);
            sprite.color = Color.Lerp(Color.white, shade, t);
        }
    }
}
