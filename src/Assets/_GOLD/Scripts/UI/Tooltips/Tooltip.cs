/*
 * Base tooltip with placement and a one-shot click callback. setup_position puts a chosen point of
 * this tooltip on a chosen point of the target bounds, then keeps the tooltip inside the camera
 * bounds.
 */
using System;
using UnityEngine;

public class Tooltip : GUIElement
{
    [SerializeField] protected UIBounds bounds;
    [SerializeField] private PlatformResize resizer;
    private Action on_click;

    public void setup_position(Bounds other, Vector2 tip_pivot, Vector2 target_pivot)
    {
        // Resized first so the bounds read below reflect any resize.
        this.resizer.resize();
        var other_size = other.size;
        var other_extents = other.extents;
        var b = bounds.bounds;
        var bounds_size = b.size;
        var bounds_extents = b.extents;
        Vector3 offset = b.center - transform.position + new Vector3(bounds_size.x * tip_pivot.x - bounds_extents.x, bounds_size.y * tip_pivot.y - bounds_extents.y);
        // Pivots are fractions of width and height from the bottom-left corner. Target bounds
        // centred at (0,0) with size (4,2) and target_pivot (0.5,-0.1) give (0,-1.2), and
        // subtracting offset puts the tooltip's own pivot point there.
        Vector3 goal_position = other.center + new Vector3(other_size.x * target_pivot.x - other_extents.x,
                                                           other_size.y * target_pivot.y - other_extents.y) - offset;
        Bounds screen = CameraBounds.self.bounds;        

        if (goal_position.x + bounds_extents.x > screen.max.x)
        {
            goal_position.x = screen.max.x - bounds_extents.x;
        }
        else if (goal_position.x - bounds_extents.x < screen.min.x)
        {
            goal_position.x = screen.min.x + bounds_extents.x;
        }

        // Vertically, goal_position.y is treated as the top edge: the top stays at or below
        // screen.max.y and the bottom at or above screen.min.y.
        if (goal_position.y > screen.max.y)
        {
            goal_position.y = screen.max.y;
        }
        else if (goal_position.y - bounds_size.y < screen.min.y)
        {
            goal_position.y = screen.min.y + bounds_size.y;
        }

        transform.position = goal_position;
    }

    public void set_click_event(Action callback)
    {
        on_click = callback;
    }

    public virtual void click()
    {
        if (on_click != null)
        {
            on_click();
            // Cleared after running, so each callback passed to set_click_event fires at most
            // once.
            on_click = null;
        }
    }
}
