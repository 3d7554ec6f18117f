/*
 * Animates tartet_transform through coroutines: linear or curve-driven moves and scales, ballistic
 * motion under constant acceleration, and a sine float on y. Each tween loops until its next frame
 * would reach the duration, then snaps to the exact end value and calls the optional callback.
 * Move, scale and motion calls are not tracked, so several can run on one transform at once; only
 * the float is stored, so start_float and stop_float can end it.
 */
using UnityEngine;
using System;
using System.Collections;

public class SimpleTween : MonoBehaviour
{
    public Transform tartet_transform;

    private Vector3 initial_position;
    private Vector3 initial_rotation;
    private Vector3 initial_scasle;

    IEnumerator floating;

    private void OnDisable()
    {
    }

    public void move(Vector3 point, float time, float delay, Action callback, AnimationCurve curve)
    {
        StartCoroutine(move_co(point, time, delay, callback, curve));
    }

    /// <summary>
    /// Stops any running float before starting a new one, so only one float runs at a time.
    /// </summary>
    public void start_float(float amplitude, float frequency)
    {
        if (floating != null)
            StopCoroutine(floating);
        floating = float_co(amplitude, frequency);
        StartCoroutine(floating);
    }

    public void stop_float()
    {
        Debug.Log(floating == null);

        if (floating != null)
        {
            StopCoroutine(floating);
            floating = null;
        }
    }

    public void scale(Vector3 scale, float time, float delay, Action callback, AnimationCurve curve)
    {
        StartCoroutine(scale_co(scale, time, delay, callback, curve));
    }

    /// <summary>
    /// The result is relative: the curve value is added to 1 and multiplies the starting scale, and
    /// curve must not be null.
    /// </summary>
    public void curved_scale(Vector3 scale, float time, float delay, Action callback, AnimationCurve curve)
    {
        StartCoroutine(curved_scale_co(time, delay, callback, curve));
    }

    IEnumerator scale_co(Vector3 target_scale, float time, float delay, Action callback, AnimationCurve curve)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        Vector3 s0 = tartet_transform.localScale;
        Vector3 v = target_scale - s0;
        float time_gone = 0;

        // With time 1 and a steady deltaTime of 0.3, frames show t 0, 0.3 and 0.6. The loop ends
        // at 0.9 because 1.2 is not below 1, and the end value is set.
        while (time_gone + Time.deltaTime < time)
        {
            float t = curve == null ? time_gone / time : curve.Evaluate(time_gone / time);

            tartet_transform.localScale = v * t + s0;

            time_gone += Time.deltaTime;
            yield return null;
        }

        tartet_transform.localScale = target_scale;

        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator curved_scale_co(float time, float delay, Action callback, AnimationCurve curve)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        Vector3 s0 = tartet_transform.localScale;
        float time_gone = 0;

        while (time_gone + Time.deltaTime < time)
        {
            tartet_transform.localScale = s0 * (curve.Evaluate(time_gone / time) + 1);

            time_gone += Time.deltaTime;
            yield return null;
        }

        // The final scale uses the curve's value at 1, so a curve ending at 0 returns to the
        // starting scale.
        tartet_transform.localScale = s0 * (curve.Evaluate(1) + 1);

        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator move_co(Vector3 target_point, float time, float delay, Action callback, AnimationCurve curve)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        Vector3 p0 = tartet_transform.position;
        Vector3 v = target_point - p0;
        float time_gone = 0;

        while (time_gone + Time.deltaTime < time)
        {
            float t = curve == null ? time_gone / time : curve.Evaluate(time_gone / time);

            tartet_transform.position = v * t + p0;

            time_gone += Time.deltaTime;
            yield return null;
        }

        tartet_transform.position = target_point;

        if (callback != null)
        {
            callback();
        }
    }

    # region MOTION

    public void motion(Vector3 initial_position, Vector3 initial_velocity, Vector3 gravity, float time, float delay, Action callback)
    {
        StartCoroutine(motion_co(initial_position, initial_velocity, gravity, time, delay, callback));
    }

    /// <summary>
    /// Positions come from the closed-form formula at elapsed time rather than stepwise updates, so
    /// frame rate does not bend the path, and the path starts from p0, not the current position.
    /// </summary>
    IEnumerator motion_co(Vector3 p0, Vector3 v0, Vector3 a, float time, float delay, Action callback)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        float time_gone = 0;

        while (time_gone + Time.deltaTime < time)
        {
            tartet_transform.position = integrate_motion(p0, v0, a, time_gone);

            time_gone += Time.deltaTime;
            yield return null;
        }

        tartet_transform.position = integrate_motion(p0, v0, a, time);

        if (callback != null)
            callback();
    }

    /// <summary>
    /// For v0 (0,5), a (0,-10) and t 0.5, y is 2.5 - 1.25 = 1.25 above p0.
    /// </summary>
    Vector3 integrate_motion(Vector3 p0, Vector3 v0, Vector3 a, float t)
    {
        return p0 + v0 * t + a * t * t / 2;
    }

    #endregion

    #region OSCILATION

    IEnumerator float_co(float amplitude, float frequency)
    {
        // start_time is scaled by frequency like the phase below, so the sine starts at 0 and the
        // float begins without a jump; one cycle takes 2π/frequency seconds.
        float start_time = Time.time * frequency;
        Vector3 p0 = tartet_transform.position;

        while (true)
        {
            float dy = Mathf.Sin((Time.time * frequency) - start_time) * amplitude;

            // Only y is offset, around the position captured at start; stopping leaves the object
            // at its last offset.
            tartet_transform.position = new Vector3(p0.x, p0.y + dy, p0.z);
            yield return null;
        }
    }

    #endregion
}
