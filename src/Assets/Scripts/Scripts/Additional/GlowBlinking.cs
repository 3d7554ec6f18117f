/*
 * Flickers a sprite by setting its alpha to a random value between range.x and range.y once every
 * period seconds, timed from when the component was enabled.
 */
using UnityEngine;

public class GlowBlinking : MonoBehaviour
{
    [SerializeField] SpriteRenderer sprite_renderer;
    [SerializeField] float period;
    [SerializeField] Vector2 range;

    float last_change;

    void OnEnable()
    {
        last_change = Time.time;
    }

    void Update()
    {
        if (Time.time > last_change + period)
        {
            var color = sprite_renderer.color;

            // Unity's float Random.Range includes both ends, so range.x and range.y themselves can
            // come up.
            color.a = Random.Range(range.x, range.y);

            sprite_renderer.color = color;
            last_change = Time.time;
        }
    }

}
