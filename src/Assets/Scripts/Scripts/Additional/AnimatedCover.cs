/*
 * Fades a sprite's color from start_color to end_color over time seconds, starting delay seconds
 * after Start, and can deactivate the object once the fade finishes.
 */
using UnityEngine;


public class AnimatedCover : MonoBehaviour
{
    [SerializeField] float delay = 0;
    [SerializeField] float time = 0;
    [SerializeField] SpriteRenderer sprite_renderer = null;
    [SerializeField] bool disable_on_end = false;
    [SerializeField] AnimationCurve curve = null;

    [SerializeField] Color start_color = Color.white;
    [SerializeField] Color end_color = Color.white;

    float elapsed_time = 0;
    float start_time = 0;

    void Start()
    {
        sprite_renderer.enabled = true;
        gameObject.SetActive(true);

        sprite_renderer.color = start_color;
        elapsed_time = 0;
        start_time = Time.time;
    }

    void Update()
    {
        // The fade runs only after the delay and while elapsed_time is below time; with time set
        // to zero the condition never holds, so the color stays at start_color.
        if (Time.time > start_time + delay && elapsed_time < time)
        {
            elapsed_time += Time.deltaTime;
            float progress = Mathf.Clamp(elapsed_time / time, 0, 1);
            sprite_renderer.color = Color.Lerp(start_color, end_color, progress);

            // With time 2 and delay 1, the color moves linearly from about 1 s after Start and
            // reaches end_color near 3 s, when the object is hidden if disable_on_end is set.
            if (progress == 1 && disable_on_end)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
