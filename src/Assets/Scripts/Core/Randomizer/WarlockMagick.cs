/*
 * Spins a pooled effect with accelerating rotation for a set lifetime, then hides it until show()
 * reuses it.
 */
using UnityEngine;

public class WarlockMagick : CustomBehaviour
{
    [SerializeField]
    private float life_time;
    [SerializeField]
    private float acceleration;
    [SerializeField]
    private float start_speed;

    private float speed;
    private float end_time;
    private float angle;

    public void show(Vector3 point)
    {
        transform.position = point;
        speed = start_speed;
        end_time = timeline.time + life_time;
        gameObject.SetActive(true);
    }

    public override void update_frame()
    {
        speed += acceleration * timeline.delta_time;
        // Speed grows linearly and the angle adds it each frame. For example, start_speed 90 and
        // acceleration 180 give speed 270 after 1 second. angle is not reset in show(), so each
        // reuse continues from the last rotation.
        angle += speed * timeline.delta_time;

        transform.eulerAngles = new Vector3(0, 0, angle);
        if (timeline.time >= end_time)
        {
            gameObject.SetActive(false);
        }
    }
}
