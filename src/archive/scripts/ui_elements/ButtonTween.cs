/*
 * Base for button animations: subclasses build a tween and draw a 0-to-1 state in set_state.
 * Update steps a timer forward or backward after start_forward or start_backward and stops at
 * either end. Input comes from Unity mouse callbacks or, when a TouchControls is assigned, from
 * its select, deselect and left-button events. Subclasses react through the virtual select,
 * diselect and button hooks. Right-button hooks fire only when rmb_enabled is set and touch is not
 * in use.
 */
using UnityEngine;

public abstract class ButtonTween : MonoBehaviour
{
    [SerializeField]
    float       time = 0.05f;
    /// <summary>
    /// Its sign sets the direction and its magnitude stays 1, so a full run takes time seconds.
    /// </summary>
    float       time_delta = 1f;
    float       time_param;

    public bool is_active     { get; private set;}
    public bool tween_enabled { get; set;}

    [SerializeField]
    TouchControls       controls;
    [SerializeField]
    bool                rmb_enabled;

    protected bool      mouse_in;
    protected bool      left_mouse_down;
    protected bool      right_mouse_down;

    bool use_touch = false;

    public abstract void set_state(float t);
    public abstract void build_tween();

    protected virtual void Awake()
    {
        tween_enabled = true;
        build_tween();
        // With controls assigned, hover and left-button handling come only from its events;
        // OnMouseOver then ignores input, and the mouse enter and exit callbacks skip select and
        // diselect.
        use_touch = controls != null;
        if(use_touch)
        {
            controls.on_select.add(select);
            controls.on_diselect.add(diselect);
            controls.on_left_down.add(on_lmb_down);
            controls.on_left_up.add(on_lmb_up);
        }
    }

	/// <summary>
	/// Snaps the visual to the start state on each enable while tweening is on, but time_param
	/// keeps its old value.
	/// </summary>
	protected virtual void OnEnable() 
	{
        if(tween_enabled)
			set_state(0f);
	}

	protected virtual void OnDisable() 
	{
        is_active = false;
        OnMouseExit();
	}

    protected virtual void OnMouseEnter()
    {
        mouse_in = true;
        if(!use_touch)
            select();
    }

    protected virtual void OnMouseExit()
    {
        mouse_in = false;
        left_mouse_down = false;
        right_mouse_down = false;
        if(!use_touch)
            diselect();
    }


    void OnMouseOver() 
    {
        if(use_touch)
            return;

        if(Input.GetMouseButtonDown(0))
        {
            left_mouse_down = true;
            on_lmb_down();
        }

        if(Input.GetMouseButtonUp(0))
        {
            left_mouse_down = false;
            on_lmb_up();
        }
        
        if(rmb_enabled)
        {
            if(Input.GetMouseButtonDown(1))
            {
                right_mouse_down= true;
                on_rmb_down();
            }

            if(Input.GetMouseButtonUp(1))
            {
                right_mouse_down = false;
                on_rmb_up();
            }
        }
    }

    protected virtual void select()
    {

    }

    protected virtual void diselect()
    {

    }

    protected virtual void on_lmb_down()
    {

    }

    protected virtual void on_lmb_up()
    {
        
    }

    protected virtual void on_rmb_down()
    {
        
    }

    protected virtual void on_rmb_up()
    {
        
    }

	protected virtual void Update()
	{
		if(is_active && tween_enabled)
		{
			time_param = Mathf.Clamp(time_param + time_delta * Time.deltaTime, 0, time);
			set_state(time_param / time);
			// Stops once the timer clamps to an end: with time 0.05, a forward run ends when
			// time_param reaches 0.05 and set_state has just been given 1.
			is_active = time_param > 0 && time_param < time;
		}
	}

    public void start_forward()
    {
        is_active = true;
        time_delta = Mathf.Abs(time_delta);
    }

    public void start_backward()
    {
        is_active = true;
        time_delta = -Mathf.Abs(time_delta);
    }
}
