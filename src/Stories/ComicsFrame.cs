/*
 * Animates one comic panel between two stored poses. show activates it, sets pose 1, interpolates
 * position, angle, scale and colour to pose 2 over apear_time (optionally reshaped by curve),
 * waits show_time, then calls the callback. hide fades colour to color_1 over disapear_time, then
 * resets to pose 1 and deactivates. Both stop running coroutines first, so a later call overrides
 * an earlier animation.
 */
using System.Collections;
using UnityEngine;

public class ComicsFrame : MonoBehaviour {
    [SerializeField] SpriteRenderer sprite_renreder;
    [SerializeField] Vector3 positon_1;
    [SerializeField] float show_time = 4, apear_time = 0.3f, angle_1, scale_1;
    [SerializeField] Color color_1;
    [SerializeField] Vector3 positon_2;
    [SerializeField] Color color_2 = Color.white;
    [SerializeField] float disapear_time = 0.1f, angle_2, scale_2;
    [SerializeField] bool use_curve = false;
    [SerializeField] AnimationCurve curve;

    public bool hide_previous = true;

    public void set_order(int order) {
        sprite_renreder.sortingOrder = order;
    }
    public void show(System.Action on_apear) {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(apeer_co(on_apear));
    }
    public void hide() {
        StopAllCoroutines();
        StartCoroutine(hide_co());
    }


    void set_state(Vector3 position, float rotation, float scale, Color color) {
        transform.position = position;
        transform.eulerAngles = new Vector3(0, 0, rotation);
        transform.localScale = new Vector3(scale, scale, 1);

        sprite_renreder.color = color;

    }

    IEnumerator hide_co() {
        var elapsed_time = 0f;
        var p0 = transform.position;
        var a0 = transform.eulerAngles.z;
        var s0 = transform.localScale.x;

        var c0 = sprite_renreder.color;
        // The transform stays fixed while only the colour fades, and Color.Lerp clamps the ratio
        // once elapsed time overshoots.
        while (elapsed_time <= disapear_time) {
            elapsed_time += Time.deltaTime;
            set_state(p0, a0, s0, Color.Lerp(c0, color_1, elapsed_time / disapear_time));
            yield return null;
        }
        set_state(positon_1, angle_1, scale_1, color_1);
        yield return null;
        // Deactivation happens one frame after the final pose is set.
        gameObject.SetActive(false);
    }
    IEnumerator apeer_co(System.Action on_end) {
        set_state(positon_1, angle_1, scale_1, color_1);

        float elapsed_time = 0;
        while (elapsed_time <= apear_time) {
            elapsed_time += Time.deltaTime;
            // t can pass 1 on the last step or after the curve, but Lerp, LerpAngle and Color.Lerp
            // clamp it to 0–1, so the panel holds at pose 2.
            var t = elapsed_time / apear_time;
            if (use_curve) {
                t = curve.Evaluate(t);
            }

            set_state(Vector3.Lerp(positon_1, positon_2, t), Mathf.LerpAngle(angle_1, angle_2, t), Mathf.Lerp(scale_1, scale_2, t), Color.Lerp(color_1, color_2, t));
            yield return null;
        }

        yield return new WaitForSeconds(show_time);
        set_state(positon_2, angle_2, scale_2, color_2);
        // The callback fires only after the full show_time. If show or hide restarts this frame
        // first, StopAllCoroutines cancels it and the callback never fires.
        on_end.Invoke();
        yield return null;
    }


    [ContextMenu("write_1")]
    void write_1() {
        positon_1 = transform.position;
        angle_1 = transform.eulerAngles.z;
        scale_1 = transform.localScale.x;
    }
    [ContextMenu("write_2")]
    void write_2() {
        positon_2 = transform.position;
        angle_2 = transform.eulerAngles.z;
        scale_2 = transform.localScale.x;
    }
    /// <summary>
    /// Sets both poses to the current transform, so a frame that has not been configured stays in
    /// place.
    /// </summary>
    void Reset() {
        positon_1 = positon_2 = transform.position;
        angle_1 = angle_2 = transform.eulerAngles.z;
        scale_1 = scale_2 = transform.localScale.x;
    }
    void OnValidate() {
        if (sprite_renreder == null) {
            sprite_renreder = GetComponent<SpriteRenderer>();
        }
    }
}
