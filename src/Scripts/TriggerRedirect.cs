/*
 * Forwards mouse down and up on this object to an ITriggerTarget on another GameObject, looked up
 * once in Awake.
 */
using UnityEngine;

public class TriggerRedrect : MonoBehaviour
{
    [SerializeField]
    GameObject target;

    ITriggerTarget trigger_target;

    void Awake()
    {
        trigger_target = target.GetComponent<ITriggerTarget>();
    }

    void OnMouseDown()
    {
        trigger_target.OnMouseDown();
    }

    void OnMouseUp()
    {
        trigger_target.OnMouseUp();
    }
}
