/*
 * Forwards Unity's mouse enter and exit callbacks on this object's collider to UnityEvents set in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerHandler : MonoBehaviour
{
    [SerializeField]
    UnityEvent pointer_enter;

    [SerializeField]
    UnityEvent pointer_exit;

    public  void OnMouseEnter()
    {
        pointer_enter.Invoke();
    }

    public void OnMouseExit()
    {
        pointer_exit.Invoke();
    }
}
