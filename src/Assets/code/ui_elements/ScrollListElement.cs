/*
 * Base item for the ScrollList pool. It holds the logical index the list assigns through
 * set_index, exposes its UIBounds box for pointer hit tests, and offers empty pointer callbacks
 * and reset for subclasses to override.
 */
using UnityEngine;

public class ScrollListElement : MonoBehaviour, IPointerEvents
{
    [SerializeField]
    protected UIBounds box;
    
    public bool is_enabled
    {
        get { return true; }
    }

    public Bounds bounds
    {
        get { return box.bounds; }
    }

    [SerializeField]
    private int                               index;

    [SerializeField]
    protected ScrollList                      list;

    public virtual void set_index(int index)
    {
        this.index = index;
    }

    public int get_index()
    {
        return index;
    }

    public void set_list(ScrollList list)
    {
        this.list = list;
    }

    public virtual void pointer_exit(){}
    public virtual void pointer_enter(){}
    public virtual void pointer_down(){}
    public virtual void pointer_up(){}
    public virtual void pointer_stay(Vector3 point){}

    public virtual void reset()
    {

    }

    /// <summary>
    /// Hit test against the box bounds; ScrollListRow overrides it to use its grid instead.
    /// </summary>
    public virtual bool contains(Vector3 point)
    {
        return Matan.point_in(box.bounds, point);
    }
}
