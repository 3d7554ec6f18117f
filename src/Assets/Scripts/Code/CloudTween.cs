/*
 * Slides a cloud between the position it had at init and the end marker's position, easing along
 * an AnimationCurve sampled at a 0–1 state. Clouds drives many of these from one shared value.
 */
using UnityEngine;
using Core;



public class CloudTween : MonoBehaviour {
    [SerializeField] private Transform end = null;
    [SerializeField] private AnimationCurve curve = null;

    private Vector3 start_position = default(Vector3);
    private Vector3 end_position = default(Vector3);
    private bool init_complete = false;

    public void init () {
        // The guard keeps the first captured start, so calling init again after the cloud has
        // moved does not shift its path.
        if (!init_complete) {
            start_position = transform.position;
            end_position = end.position;
            init_complete = true;
        }
    }

    public void set_state (float t) {
        transform.position = Vector3.Lerp(start_position, end_position, curve.Evaluate(t));
    }


    /// <summary>
    /// In the editor this marks the end point and draws the travel line, but only while the object
    /// is selected.
    /// </summary>
    private void OnDrawGizmosSelected() {
        if (end != null) {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(end.position, 0.04f);

            Gizmos.color = Color.white;
            Gizmos.DrawLine(transform.position, end.position);
        }
    }
}
