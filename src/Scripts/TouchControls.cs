/*
 * Turns pointer calls into gesture events: select and deselect, left and right press and release,
 * click, hold and drag. The same pointer_* methods are driven either by BoundsSystem through
 * IPointerEvents or by Unity's mouse callbacks on this object. In touch mode the first tap only
 * selects, later taps click, and drags count only once selected; in mouse mode entering selects
 * and each release after a press clicks.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour, IPointerEvents
{
    [SerializeField]
    UIBounds box;

    [SerializeField]
    float holdTime = 1f;

    [SerializeField]
    bool is_touch;
    
    [SerializeField]
    float drag_offset = .01f;
    [SerializeField]
    bool platform_dependent = true;

    bool left_down;
    bool right_down;
    bool hold_sent;
    bool drag_sent;

    float down_time;
    int click_counter;

    Vector2 down_point;

    public readonly EventDispatcher on_left_down = new EventDispatcher();
    public readonly EventDispatcher on_left_up = new EventDispatcher();

    public readonly EventDispatcher on_right_down = new EventDispatcher();
    public readonly EventDispatcher on_right_up = new EventDispatcher();

    public readonly EventDispatcher on_select = new EventDispatcher();
    public readonly EventDispatcher on_diselect = new EventDispatcher();

    public readonly EventDispatcher on_click = new EventDispatcher();
    public readonly EventDispatcher on_right_click = new EventDispatcher();

    public readonly EventDispatcher on_hold = new EventDispatcher();
    public readonly EventDispatcher on_drag = new EventDispatcher();

    /// <summary>
    /// Mirrors the component's enabled flag, so BoundsSystem skips this item while it is disabled.
    /// </summary>
    public bool is_enabled
    {
        get { return enabled; }
    }

    void Start()
    {
        is_touch = select_platform();
    }

    void OnDisable()
    {
        reset();
    }

    /// <summary>
    /// When platform_dependent is set this returns true, so touch mode is used; otherwise the
    /// inspector value of is_touch stands.
    /// </summary>
    bool select_platform()
    {
        if(!platform_dependent)
        {
            return is_touch;
        }

        return true;
    }

    public void reset()
    {
        left_down = false;
        right_down = false;
        hold_sent = false;
        drag_sent = false;
        down_time = 0;
        click_counter = 0;
    }

    public void pointer_exit()
    {
        on_diselect.dispatch();
        // reset clears click_counter, so after the pointer leaves, a touch needs a new selecting
        // tap.
        reset();
    }

    public void pointer_enter()
    {
        if(!is_touch)
        {
            on_select.dispatch();
        }
    }

    public void pointer_down()
    {
        left_down = true;
        down_time = Time.realtimeSinceStartup;
        down_point = MainCamera.mouse;

        on_left_down.dispatch();
    }

    /// <summary>
    /// on_left_up is sent on every call, even with no preceding press, for example from
    /// BoundsSystem.reset or an exit.
    /// </summary>
    public void pointer_up()
    {
        if(left_down)
        {
            if(is_touch)
            {
                if(click_counter == 0)
                {
                    on_select.dispatch();
                    ++click_counter;
                }
                else
                {
                    on_click.dispatch();
                }
            }
            else
            {
                on_click.dispatch();
            }
        }

        on_left_up.dispatch();

        left_down = false;
        hold_sent = false;
        drag_sent = false;
        down_time = 0;
    }

    public void pointer_stay(Vector3 point)
    {
        if(left_down)
        {
            // Hold fires once per press after holdTime seconds of real time, unaffected by time
            // scale.
            if(!hold_sent && Time.realtimeSinceStartup - down_time > holdTime)
            {
                on_hold.dispatch();
                hold_sent = true;
            }

            if(!drag_sent)
            {
                Vector2 current_point = MainCamera.mouse;
                // A drag starts once the pointer has moved more than drag_offset on either axis
                // from the press point, and it fires once per press.
                bool drag_condition = Mathf.Abs(down_point.x - current_point.x) > drag_offset || Mathf.Abs(down_point.y - current_point.y) > drag_offset;

                if(is_touch)
                {
                    drag_condition &= click_counter > 0;
                }

                if(drag_condition)
                {
                    on_drag.dispatch();
                    drag_sent = true;
                }
            }
        }

        // The right button is polled here, so right-button events are seen only while the pointer
        // stays over this item.
        if(right_down)
        {
            if(Input.GetMouseButtonUp(1))
            {
                right_down = false;

                on_right_up.dispatch();

                on_right_click.dispatch();
            }
        }
        else
        {
            if(Input.GetMouseButtonDown(1))
            {
                right_down = true;
                on_right_down.dispatch();
            }
        }
    }

    public bool contains(Vector3 point)
    {
        return Matan.point_in(box.bounds, point);
    }

    void OnMouseDown()
    {
        pointer_down();
    }

    void OnMouseUp()
    {
        pointer_up();
    }

    void OnMouseEnter()
    {
        pointer_enter();
    }

    void OnMouseExit()
    {
        pointer_exit();
    }

    void OnMouseOver()
    {
        pointer_stay(MainCamera.mouse);
    }
}
