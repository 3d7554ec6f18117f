/*
 * Scrolls elementCount logical entries using a small pool of reused ScrollListElement objects,
 * each carrying a logical index. As the content moves, an element leaving one end is moved to the
 * other end and given the next index, and onIndexChanged lets listeners refill it. Update reads
 * mouse or first-touch input and turns drags and wheel input into a speed. It trims that speed so
 * the end entries stop at the move borders, then moves and recycles the elements and derives
 * scroll_value. An optional ScrollHandle shows that value and can drive the list back through
 * scroll_to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes a scroll position from 0 (start) to 1 (end); ScrollHandle calls it while it is being
/// dragged.
/// </summary>
public interface IScrollable
{
    void scroll_to(float value);
} 

public class ScrollList : MonoBehaviour, IScrollable
{
    [SerializeField]
    private ScrollListElement        exampleElement;
    [SerializeField]
    private BoxCollider2D            mask_box;
    [SerializeField]
    private int                      elementCount = 200;
    /// <summary>
    /// The rearrange methods keep the end elements at or beyond ±evade_area, recycling from the far
    /// end whenever an end element crosses inside that band.
    /// </summary>
    [SerializeField]
    private float                    evade_area = 1f;
    /// <summary>
    /// Half-extent of the track: in a vertical list the first entry rests at +move_area and the
    /// last at -move_area; a horizontal list runs from -move_area on the left to +move_area.
    /// </summary>
    [SerializeField]
    private float                    move_area = 1f;
    [SerializeField]
    private float                    element_size = 0.2f;
    [SerializeField]
    private float                    sensitivity = 5f;
    [SerializeField]
    private float                    scroll_sensitivity = 20f;
    [SerializeField]
    private ScrollHandle             handle;
    [SerializeField]
    private float                    hard_drag_dist = 0.25f;
    [SerializeField]
    private bool                     pointer_scroll;
    /// <summary>
    /// Distance moved per frame along the list's axis; drags overwrite it, while wheel input and
    /// add_scroll_speed add to it.
    /// </summary>
    [SerializeField]
    private FadingNumber             vertical_speed;
    /// <summary>
    /// Pooled elements in on-screen order, kept so that elems[0] holds the lowest index and each
    /// next element holds the index after it.
    /// </summary>
    [SerializeField]
    private List<ScrollListElement>  elems;
    private Vector3                  last_mouse_pos;
    private Vector3                  drag_mouse;
    private bool                     draging;
    /// <summary>
    /// Becomes true once a drag strays more than hard_drag_dist on either axis; while it is set,
    /// Update resets the bounds system instead of passing it the pointer.
    /// </summary>
    private bool                     hard_drag;
    [SerializeField]
    private bool                     is_horizontal;

    /// <summary>
    /// These are the pooled elements showing index 0 and the final index, or null while that entry
    /// sits outside the pool. constraint_speed and the stop checks use them to halt scrolling at
    /// either end.
    /// </summary>
    private ScrollListElement        first_element;
    private ScrollListElement        last_element;

    public BoundsSystem bounds_system { get; private set;}
    
    public float max_evade { get { return evade_area;} }
    public float min_evade { get { return -evade_area;} }
    
    public float max_move_border { get { return move_area;} }
    public float min_move_border { get { return -move_area;} }

    public bool is_pointer_in { get; private set;}

    private int last_element_index { get { return elementCount - 1;} }

    public event Action<ScrollListElement> onIndexChanged;

    public float scroll_value { get; private set;}
    
    private void Awake()
    {
        bounds_system = new BoundsSystem(elems);

        if(handle != null)
            handle.init(this);

        reset();
    }

    /// <summary>
    /// Gives the pool consecutive indices from startingIndex and lays them out from the start
    /// border. It hides elements whose index falls outside 0..elementCount-1, then zeroes the
    /// speed, the scroll value and the handle position.
    /// </summary>
    public void reset(int startingIndex = 0)
    {
        first_element = null;
        last_element = null;

        for(int i = 0; i < elems.Count; i++)
        {
            int index = i + startingIndex;

            change_index(elems[i], index);
            if(index == 0)
            {
                first_element = elems[i];
            }
            else if(index == last_element_index)
            {
                last_element = elems[i];
            }

            elems[i].gameObject.SetActive(is_valid_index(index));
            align_position(elems[i], index);
        }

        vertical_speed.reset();
        scroll_value = 0;

        if(handle != null)
            handle.set_position(0f);

        update_handle_visibility();
    }

    /// <summary>
    /// Shows the handle only when the entries span more than the track. With move_area 1 and
    /// element_size 0.2, ten entries span 1.8, so the handle stays hidden. Twelve entries span 2.2,
    /// which reaches below the bottom border, so the handle appears.
    /// </summary>
    private void update_handle_visibility()
    {
        if(handle == null)
            return;

        Vector3 pos = transform.position;

        float bounds_top = pos.y + move_area;
        float score_board_height = element_size * (elementCount - 1);
        float top_of_bounds_when_score_board_is_smaller_than_mask = bounds_top - score_board_height;
        
        if(top_of_bounds_when_score_board_is_smaller_than_mask < pos.y - move_area)
        {
            if(!handle.gameObject.activeSelf)
                handle.gameObject.SetActive(true);
        }
        else
        {
            if(handle.gameObject.activeSelf)
                handle.gameObject.SetActive(false);
        }

        handle.set_position(scroll_value);
    }


    /// <summary>
    /// Keeps each element's current index and position but re-checks it against the new
    /// elementCount. Visibility and the first/last references therefore follow the changed count
    /// without moving the view.
    /// </summary>
    private void index_reset()
    {
        first_element = null;
        last_element = null;

        for(int i = 0; i < elems.Count; i++)
        {
            int index = elems[i].get_index();

            change_index(elems[i], index);
            elems[i].gameObject.SetActive(is_valid_index(index));
        }

        recalculate_scroll_value();
        update_handle_visibility();
    }

    /// <summary>
    /// A negative count leaves elementCount unchanged but still refreshes the pool.
    /// </summary>
    public void change_count(int count, bool forceReset = true)
    {
        if(count >= 0)
            elementCount = count;
        
        if(forceReset)
            reset(0);
        else
            index_reset();
    }

    public List<ScrollListElement> get_active_elements()
    {
        List<ScrollListElement> active = new List<ScrollListElement>(elems.Count);
        for(int i = 0; i < elems.Count; i++)
        {
            int index = elems[i].get_index();
            if(index < 0 || index >= elementCount)
                continue;

            active.Add(elems[i]);
        }

        return active;
    }

    private void align()
    {
        for(int i = 0; i < elems.Count; i++)
        {
            align_position(elems[i], i);
            elems[i].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Vertical lists count down from max_move_border and horizontal lists count right from
    /// min_move_border. With move_area 1 and element_size 0.2, index 3 lands at y 0.4 or x -0.4.
    /// </summary>
    private void align_position(ScrollListElement element, int index)
    {
        Vector3 pos = element.transform.localPosition;

        if(is_horizontal)
            pos.x = min_move_border + element_size * index;
        else
            pos.y = max_move_border - element_size * index;

        element.transform.localPosition = pos;
    }

    /// <summary>
    /// First clears any end role the recycled element held before, so a stale first or last
    /// reference never points at it. The event fires only for indices that map to real entries.
    /// </summary>
    private void change_index(ScrollListElement element, int index)
    {
        element.set_index(index);

        if(element == first_element)
            first_element = null;
        else if(element == last_element)
            last_element = null;

        if(index == 0)
            first_element = element;
        else if(index == last_element_index)
            last_element = element;

        if(is_valid_index(index) && onIndexChanged != null)
            onIndexChanged(element);
    }

    private bool is_valid_index(int index)
    {
        return index >= 0 && index < elementCount;
    }

    /// <summary>
    /// Re-announces every element that holds a real index, then re-applies the same index through
    /// the virtual set_index.
    /// </summary>
    public void dispatch_indexes()
    {
        for(int i = 0; i < elems.Count; i++)
        {
            if(!is_valid_index(elems[i].get_index()))
                continue;

            if(onIndexChanged != null)
                onIndexChanged(elems[i]);

            elems[i].set_index(elems[i].get_index());
        }
    }

    private void Update()
    {
        // When touches exist, the first touch replaces the mouse, both for the cursor position and
        // for the press and release flags below.
        Vector3 cursor = MainCamera.self.ScreenToWorldPoint(Input.mousePosition);
        if(Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            cursor = MainCamera.self.ScreenToWorldPoint(t.position);
        }
        cursor.z = transform.position.z;

        bool mouse0 = Input.GetMouseButtonDown(0);
        bool mouse0_up = Input.GetMouseButtonUp(0);

        if(Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            mouse0 = t.phase == TouchPhase.Began;
            mouse0_up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
        }

        // The pointer counts as inside only when the mask box contains it and the mask box is also
        // the collider the ui_mask ray hits. Another UI collider lying over the list therefore
        // blocks scrolling.
        is_pointer_in = false;
        if(mask_box.OverlapPoint(cursor))
        {
            Ray rey = new Ray(MainCamera.self.ScreenToWorldPoint(Input.mousePosition), new Vector3(0, 0, 1));
            RaycastHit2D hit = Physics2D.GetRayIntersection(rey, 1000, (int)GameParams.instance.ui_mask);
            is_pointer_in = hit.collider == mask_box;
        }

        // With pointer_scroll off, only outside calls to start_dragging and stop_dragging begin or
        // end a drag.
        if(pointer_scroll)
        {
            if(mouse0 && is_pointer_in) 
                start_dragging();
            if(mouse0_up) 
                stop_dragging();
        }
        
        // While dragging, this frame's pointer movement along the scroll axis replaces the speed.
        // Releasing therefore leaves the last frame's movement as momentum.
        if(draging)
        {
            Vector3 mouse = get_mouse();
            
            float direction = is_horizontal ? mouse.x - last_mouse_pos.x : mouse.y - last_mouse_pos.y;
            vertical_speed.set_value(direction);
            last_mouse_pos = mouse;

            if(!hard_drag)
            {
                if(Mathf.Abs(mouse.x - drag_mouse.x) > hard_drag_dist || Mathf.Abs(mouse.y - drag_mouse.y) > hard_drag_dist)
                    hard_drag = true;
            }
        }
        else if(is_pointer_in)
        {
            // Wheel input adds to the speed with its sign flipped: a wheel delta of 1 with
            // sensitivity 20 subtracts 20.
            vertical_speed.set_value(vertical_speed.get_value() + scroll_sensitivity * -Input.mouseScrollDelta.y);
        }

        float scroll = vertical_speed.get_value();

        // A list of one entry or none never scrolls, nor does one whose end entry already sits at
        // its border while being pushed further out.
        if(elementCount <= 1 || stop_from_above(scroll) || stop_from_bellow(scroll))
            scroll = 0f;

        // The speed is trimmed so that an end entry lands exactly on its border instead of
        // overshooting.
        scroll = constraint_speed(scroll);
        move(scroll);

        // In a vertical list, a positive delta moves the content up and exposes later entries, so
        // elements are recycled from the top to the bottom. Horizontal lists use the opposite
        // sign.
        if(is_horizontal)
        {
            if(scroll < 0f)
                rearrange_bottom();
            else if(scroll > 0f)
                rearrange_top();
        }
        else
        {
            if(scroll > 0f)
                rearrange_bottom();
            else if(scroll < 0f)
                rearrange_top();
        }

        recalculate_scroll_value();
        
        // While the handle is held, the handle's own Update drives the list, so its position isn't
        // overwritten here.
        if(handle != null && !handle.mouse_down)
            handle.set_position(scroll_value);

        if(hard_drag)   bounds_system.reset();
        else            bounds_system.update(is_pointer_in, cursor);
    }

    /// <summary>
    /// Vertical case: if the first element would drop below the top border, returns the exact step
    /// that puts it on the border. For example, border 1, first at 1.3 and speed -0.5 give 1 - 1.3
    /// = -0.3. The last element is checked the same way against the bottom border, and horizontal
    /// lists mirror this on x.
    /// </summary>
    private float constraint_speed(float speed)
    {
        if(is_horizontal)
        {
            if(first_element != null && last_element != null)
            {
                float first = first_element.transform.localPosition.x;
                if(first + speed >= min_move_border)
                    return min_move_border - first;

                float last = last_element.transform.localPosition.x;
                if(last + speed <= max_move_border)
                    return max_move_border - last;
            }
            else if(first_element != null)
            {
                float first = first_element.transform.localPosition.x;
                if(first + speed >= min_move_border)
                    return min_move_border - first;
            }
            else if(last_element != null)
            {
                float last = last_element.transform.localPosition.x;
                if(last + speed <= max_move_border)
                    return max_move_border - last;
            }

        }
        else
        {
            if(first_element != null && last_element != null)
            {
                float first = first_element.transform.localPosition.y;
                if(first + speed <= max_move_border)
                    return max_move_border - first;

                float last = last_element.transform.localPosition.y;
                if(last + speed >= min_move_border)
                    return min_move_border - last;
            }
            else if(first_element != null)
            {
                float first = first_element.transform.localPosition.y;
                if(first + speed <= max_move_border)
                    return max_move_border - first;
            }
            else if(last_element != null)
            {
                float last = last_element.transform.localPosition.y;
                if(last + speed >= min_move_border)
                    return min_move_border - last;
            }
        }
    
        return speed;
    }

    private void clamp_move(float speed)
    {
        move(Mathf.Clamp(speed, -0.01f, 0.01f));
    }

    /// <summary>
    /// True when the content is pushed toward the start while the index-0 element already sits at
    /// or past the start border.
    /// </summary>
    private bool stop_from_above(float speed)
    {
        if(is_horizontal)
            return speed > 0 && first_element != null && first_element.transform.localPosition.x >= min_move_border;
        return speed < 0 && first_element != null && first_element.transform.localPosition.y <= max_move_border;
    }

    /// <summary>
    /// Mirror of stop_from_above, for the last entry against the end border.
    /// </summary>
    private bool stop_from_bellow(float speed)
    {
        if(is_horizontal)
            return speed < 0 && last_element != null && last_element.transform.localPosition.x <= max_move_border;
        return speed > 0 && last_element != null && last_element.transform.localPosition.y >= min_move_border;
    }

    /// <summary>
    /// Places the pool directly for a 0-to-1 position, but only when the content is longer than the
    /// track (bottom_move_area below top_move_area); otherwise only the value is stored. Indices
    /// are assigned from the last pooled element backwards. Example with move_area 1, element_size
    /// 0.5, nine entries and five pooled: value 0 gives a.y -3, distance_from_top 2 and a starting
    /// index of 8 - 4 = 4. The last element then takes index 4 at y -1, and the others take 3..0 up
    /// to y 1.
    /// </summary>
    public void scroll_to(float value)
    {
        scroll_value = value;

        ScrollListElement last = elems[elems.Count - 1];
        if(last_element != null)
            last = last_element;

        float top_move_area = -move_area;
        float bottom_move_area = move_area - element_size * (elementCount - 1);

        Vector3 a = elems[0].transform.localPosition;

        a.y = Mathf.Lerp(bottom_move_area, top_move_area, scroll_value);

        
        float local_current_first = -evade_area - a.y;

        float distance_from_top =  local_current_first - local_current_first % element_size;

        float current_start_index_score = distance_from_top / element_size;

        int current_starting_index = (elementCount - 1) - (int)current_start_index_score;
        if(bottom_move_area < top_move_area)
        {
            vertical_speed.reset();

            first_element = null;
            last_element = null;
            float y_step = a.y + distance_from_top;
            for(int i = elems.Count - 1; i > -1; i--)
            {
                change_index(elems[i], current_starting_index);
                elems[i].gameObject.SetActive(is_valid_index(current_starting_index));
                elems[i].transform.localPosition = is_horizontal ? new Vector3(-y_step, 0, 0) : new Vector3(0, y_step, 0);
                
                y_step += element_size;
                current_starting_index--;
            }
        }
    }

    /// <summary>
    /// Works back from elems[0] to where index 0 would sit, then measures how far that lies past
    /// the start border as a fraction of the whole range. Vertical example with move_area 1,
    /// element_size 0.5 and nine entries: the range runs from 1 to 3. If elems[0] holds index 2 at
    /// y 1, index 0 would sit at 2, giving (2 - 1) / 2 = 0.5.
    /// </summary>
    private void recalculate_scroll_value()
    {   
        if(is_horizontal)
        {
            int current_first_index = elems[0].get_index();

            float current_first = elems[0].transform.localPosition.x - current_first_index * element_size;
            
            float top_of_bounds = min_move_border;
            float bottom_of_bounds = max_move_border - element_size * (elementCount - 1);

            float current_top_part = Mathf.Abs(current_first - top_of_bounds);

            scroll_value = Mathf.Min(1f, current_top_part / (top_of_bounds - bottom_of_bounds));
        }
        else 
        {
            int current_first_index = elems[0].get_index();

            float current_first = elems[0].transform.localPosition.y + current_first_index * element_size;

            float top_of_bounds = max_move_border;
            float bottom_of_bounds = min_move_border + element_size * (elementCount - 1);

            float current_top_part = Mathf.Max(0, current_first - top_of_bounds);

            scroll_value = Mathf.Min(1f, current_top_part / (bottom_of_bounds - top_of_bounds));
        }
    }

    public void add_scroll_speed(float speed)
    {
        vertical_speed.set_value(vertical_speed.get_value() + speed);
    }

    private void move(float delta)
    {
        Vector3 dir;

        if(is_horizontal)
            dir = new Vector3(delta, 0f, 0f);
        else
            dir = new Vector3(0f, delta, 0f);

        for(int i = 0; i < elems.Count; i++)
        {   
            elems[i].transform.localPosition += dir;
        }
    }

    /// <summary>
    /// While the first element sits inside the evade band, the last pooled element moves one step
    /// before it and takes the previous index. Entries are thus ready before they scroll into view,
    /// and indices below zero are hidden.
    /// </summary>
    private void rearrange_top()
    {
        while(is_horizontal ? elems[0].transform.localPosition.x > min_evade : elems[0].transform.localPosition.y < max_evade)
        {
            ScrollListElement el = elems[elems.Count - 1];
            elems.RemoveAt(elems.Count - 1);
            
            ScrollListElement first = elems[0];

            int new_index = first.get_index() - 1;
            change_index(el, new_index);
            Vector3 start_pos = first.transform.localPosition;
            el.transform.localPosition = start_pos + (is_horizontal ? new Vector3(-element_size, 0f, 0f) : new Vector3(0f, element_size, 0f));

            elems.Insert(0, el);
            
            el.gameObject.SetActive(is_valid_index(new_index));
        }
    }

    /// <summary>
    /// Mirror of rearrange_top: the first pooled element moves after the last one and takes the
    /// next index.
    /// </summary>
    private void rearrange_bottom()
    {
        while(is_horizontal ? elems[elems.Count - 1].transform.localPosition.x < max_evade : elems[elems.Count - 1].transform.localPosition.y > min_evade)
        {
            ScrollListElement el = elems[0];
            elems.RemoveAt(0);  
            
            ScrollListElement last = elems[elems.Count - 1];

            int new_index = last.get_index() + 1;
            change_index(el, new_index);
            Vector3 start_pos = last.transform.localPosition;
            el.transform.localPosition = start_pos + (is_horizontal ? new Vector3(element_size, 0f, 0f) : new Vector3(0f, -element_size, 0f));

            elems.Add(el);

            el.gameObject.SetActive(is_valid_index(new_index));
        }
    }

    /// <summary>
    /// Both positions are stored in list-local space; drag_mouse stays fixed as the origin for the
    /// hard-drag distance.
    /// </summary>
    public void start_dragging()
    {
        draging = true;
        hard_drag = false;
        last_mouse_pos = get_mouse();
        drag_mouse = last_mouse_pos;
    }

    private Vector3 get_mouse()
    {
        return transform.InverseTransformPoint(MainCamera.mouse);
    }

    public void stop_dragging()
    {
        draging = false;
        hard_drag = false;
    }

    public void disable()
    {
        stop_dragging();
        enabled = false;
    }

    public void enable()
    {
        stop_dragging();
        enabled = true;
    }
}
