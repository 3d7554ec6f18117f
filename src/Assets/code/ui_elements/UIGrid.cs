/*
 * Lays out the active children of this transform in a grid with rowSize items per line, cellSize
 * apart and anchored by pivot, then publishes the grid's size and centre as bounds. Awake builds
 * the grid once. Update runs in edit mode as well as in play, and rebuilds whenever the child
 * count changes. A child turning active or inactive without changing the count needs an explicit
 * rebuild. swup transposes the layout, so that rowSize counts items per column.
 */
using TMPro;
using UnityEngine;

[ExecuteInEditMode]
public class UIGrid : UIBounds
{
    [SerializeField]
    private int        rowSize = 1;
    [SerializeField]
    private Vector2    cellSize = new Vector2(0.5f, 0.5f);
    [SerializeField]
    private Pivot      pivot;
    /// <summary>
    /// Pivot shift of the grid centre, kept so that bounds can report it.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Vector3    offset;
    /// <summary>
    /// During layout, width and height hold half the span between the outer cell centres;
    /// afterwards they hold the full grid size that bounds reports.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private float         width;
    [SerializeField]
    [HideInInspector]
    private float         height;
    [SerializeField]
    private bool       swup;
    /// <summary>
    /// Last child count seen by Update.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private int        childCount;
    [SerializeField]
    private bool       override_z = true;

    /// <summary>
    /// The centre is the world position plus the pivot offset, with the offset components swapped
    /// and negated under swup. The size scales the stored width and height by lossyScale, but the
    /// offset is not scaled.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            Vector3 center = transform.position;
            Vector3 size = transform.lossyScale;

            Vector3 bounds_center = swup ?
                new Vector3(center.x - offset.y, center.y - offset.x, center.z) :
                center + offset;

            return new Bounds(bounds_center, new Vector3(width * size.x, height * size.y, 0));
        }
    }

    public int  active_item_count  { get; private set;}

    private void Awake()
    {
        rebuild();
    }

    private void Update()
    {
        if(childCount != transform.childCount)
        {
            childCount = transform.childCount;
            rebuild();
        }
    }

    [ContextMenu("rebuild")]
    public void rebuild()
    {
        int active_count = 0;
        int children_count = transform.childCount;
        for(int i = 0; i < children_count; i++)
        {
            Transform t = transform.GetChild(i);
            if(t.gameObject.activeInHierarchy)
                active_count++;
        }

        if(active_count > 0)
        {
            // columns is capped at rowSize and rows rounds up, so seven items with rowSize 3 give
            // 3 columns and 3 rows.
            int columns = active_count < rowSize ? active_count : rowSize; 
            int rows = active_count / rowSize + (active_count % rowSize == 0 ? 0 : 1);

            // Three columns of 0.5 give 3 * 0.5 / 2 - 0.25 = 0.5, so the cell centres sit at -0.5,
            // 0 and 0.5 before the offset is applied.
            width = ((swup ? rows : columns) * cellSize.x) / 2f - cellSize.x / 2;
            height = ((swup ? columns : rows) * cellSize.y) / 2f - cellSize.y / 2;

            // The offset uses the full half-size, edge rather than centre, so a top pivot shifts
            // the whole grid up by half its height.
            offset = calculate_offset(width + cellSize.x / 2, height + cellSize.y / 2);

            int active_index = 0;
            for(int i = 0; i < children_count; i++)
            {
                Transform t = transform.GetChild(i);
                if(!t.gameObject.activeInHierarchy)
                    continue;

                // Items fill across a line and then move up a line as active_index / rowSize
                // grows; swup swaps which of the two terms drives x and which drives y.
                Vector3 position = new Vector3((cellSize.x * (active_index % rowSize)) - width, (cellSize.y * (active_index / rowSize)) - height) + offset;
                if (swup)
                    position = new Vector3((cellSize.x * (active_index / rowSize)) - width, (cellSize.y * (active_index % rowSize)) - height) + offset;
                
                // Each child's z is zeroed unless override_z is off.
                t.localPosition = new Vector3(position.x, position.y, override_z ? 0 : t.localPosition.z);
                
                active_index++;
            }

            // With no active children this block is skipped, so width, height and offset keep
            // their previous values.
            if(!swup)
            {
                width = Mathf.Abs(columns * cellSize.x);
                height = Mathf.Abs(rows * cellSize.y);
            }
            else
            {
                width = Mathf.Abs(rows * cellSize.x);
                height = Mathf.Abs(columns * cellSize.y);
            }
        }

        active_item_count = active_count;
        raise_change_event();
    }

    /// <summary>
    /// Shifts the grid so the named side or corner sits at the transform's position; a left pivot,
    /// for example, moves it right by half its width. Any unlisted value stays centred.
    /// </summary>
    public Vector2 calculate_offset(float width, float height)
    {
        switch(pivot)
        {
            case Pivot.center:
                return Vector2.zero;

            case Pivot.top:
                return new Vector2(0, height);

            case Pivot.bottom:
                return new Vector2(0, -height);

            case Pivot.left:
                return new Vector2(width, 0);

            case Pivot.rigth:
                return new Vector2(-width, 0);

            case Pivot.top_left:
                return new Vector2(width, height);

            case Pivot.top_right:
                return new Vector2(-width, height);

            case Pivot.bottom_left:
                return new Vector2(width, -height);

            case Pivot.bottom_right:
                return new Vector2(-width, -height);
        }
        return Vector2.zero;
    }
}
