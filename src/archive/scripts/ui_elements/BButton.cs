/*
 * Button driven by Unity's mouse callbacks on its collider: a left or right press followed by a
 * release, both while the pointer is over it, counts as a click. Left clicks invoke the serialized
 * onClick and then the on_click dispatcher, while right clicks invoke only onRightClick.
 */
using UnityEngine;
using UnityEngine.Events;

public class BButton : MonoBehaviour 
{
    [SerializeField]
    UnityEvent               onClick;
    [SerializeField]
    UnityEvent               onRightClick;

    /// <summary>
    /// The press flags are cleared on exit and on disable, so pressing, leaving and releasing
    /// elsewhere never clicks.
    /// </summary>
    bool            left_mouse_down     = false;
    bool            right_mouse_down    = false;
    bool            is_active           = true;

    public readonly EventDispatcher on_click = new EventDispatcher();

    /// <summary>
    /// Only stops OnMouseOver from reading input; left_click and right_click can still be called
    /// directly.
    /// </summary>
    public void disable()
    {
        is_active = false;
    }

    public void enable()
    {
        is_active = true;
    }

    private void OnDisable() 
    {
        OnMouseExit();
    }

    private void OnMouseEnter()
    {
        
    }

    private void OnMouseExit()
    {
        left_mouse_down = false;
        right_mouse_down = false;
    }

    private void OnMouseOver() 
    {
        if(!is_active)
            return;

        if(Input.GetMouseButtonDown(0))
        {
            left_mouse_down = true;
        }

        if(Input.GetMouseButtonUp(0))
        {
            if(left_mouse_down)
            {
                left_click();
            }
            left_mouse_down = false;
        }

        if(Input.GetMouseButtonDown(1))
        {
            right_mouse_down = true;
        }

        if(Input.GetMouseButtonUp(1))
        {
            if(right_mouse_down)
            {
                right_click();
            }
            right_mouse_down = false;
        }
    }

    public void left_click()
    {
        if(onClick != null)
            onClick.Invoke();
        on_click.dispatch();
    }

    public void right_click()
    {
        if(onRightClick != null)
            onRightClick.Invoke();
    }
}
