/*
 * Routes one pointer to a list of IPointerEvents items each frame. update tracks the single item
 * under the pointer, forwards down, up and stay calls while the pointer stays inside it, and sends
 * exit and up when it leaves. Mouse button 0 gives press and release, replaced by the first
 * touch's phase whenever any touch exists. List order is priority: the first enabled item
 * containing the point wins.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BoundsSystem
{
    IList<IPointerEvents> items;
    IPointerEvents pointed;

    /// <summary>
    /// Elements that are not IPointerEvents are stored as null and skipped later.
    /// </summary>
    public BoundsSystem(IList elems)
    {
        items = new List<IPointerEvents>(elems.Count);

        for(int i = 0; i < elems.Count; ++i)
        {
            items.Add(elems[i] as IPointerEvents);
        }
    }

    public void AddItem(IPointerEvents item)
    {
        items.Add(item);
    }

    public void reset()
    {
        if(pointed != null)
        {
            pointed.pointer_exit();
            pointed.pointer_up();
            pointed.reset();
            pointed = null;
        }
    }

    public void update(bool is_pointer_in, Vector3 mouse_position)
    {
        bool mouse_down = Input.GetMouseButtonDown(0);
        bool mouse_up = Input.GetMouseButtonUp(0);

        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            mouse_down = touch.phase == TouchPhase.Began;
            mouse_up = touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended;
        }

        // While an item stays pointed, only its contains is rechecked, not is_enabled.
        bool pointedIsStilling = pointed != null;
        
        if (pointedIsStilling)
        {
            if (is_pointer_in && pointed.contains(mouse_position))
            {
                if (mouse_down == true)
                {
                    pointed.pointer_down();
                }

                if (mouse_up == true)
                {
                    pointed.pointer_up();
                }
                
                pointed.pointer_stay(mouse_position);
            }
            else
            {
                pointed.pointer_exit();
                pointed.pointer_up();
                pointed = null;
                pointedIsStilling = false;
            }
        }

        // Runs in the same frame as an exit, so the pointer can pass from one item to another
        // without an empty frame.
        if (!pointedIsStilling && is_pointer_in)
        {
            for(int i = 0; i < items.Count; ++i)
            {
                IPointerEvents box = items[i];
                if (box != null && box.is_enabled && box.contains(mouse_position))
                {
                    pointed = items[i];
                    pointed.pointer_enter();
                    // A release over a newly entered item still sends down before up, so the item
                    // sees a full press.
                    if (mouse_down == true || mouse_up == true)
                    {
                        pointed.pointer_down();
                        
                    }
                    if (mouse_up == true)
                    {
                        pointed.pointer_up();
                    }
                    pointed.pointer_stay(mouse_position);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first enabled item under the point cast to T, or null if none contains it or
    /// that first item is not a T.
    /// </summary>
    public T get_item<T>(Vector3 mouse_position) where T : class
    {
        for(int i = 0; i < items.Count; ++i)
        {
            IPointerEvents box = items[i];
            if (box != null && box.is_enabled && box.contains(mouse_position))
            {
                return items[i] as T;
            }
        }

        return null;
    }
}
