/*
 * Lays out its active children that carry a UIBounds in one horizontal row and reports the row's
 * box as its own bounds. width is the sum of the child widths and height is the tallest child. The
 * pivot decides which edge or corner of the row sits on this object's position, both for child
 * placement and for the reported box. The layout is rebuilt when the child count changes, and
 * BoundsConainerElement calls update_container for other changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoundsConainer : UIBounds
{
    [SerializeField]
    Pivot pivot;
    /// <summary>
    /// The layout results are serialized, so a saved scene keeps the last layout, and loading with
    /// the same child count does not rebuild it.
    /// </summary>
    [SerializeField][HideInInspector]
    Vector3 offset;
    [SerializeField][HideInInspector]
    float width;
    [SerializeField][HideInInspector]
    float height;
    [SerializeField][HideInInspector]
    int childCount;

    List<Transform> items = new List<Transform>();
    List<Bounds> boxes = new List<Bounds>();

    public override Bounds bounds
    {
        get
        {
            // Refreshes the layout first if the child count changed since the last read.
            Update();
            return new Bounds(transform.position - offset, new Vector2(width, height));
        }
    }

    void Update()
    {
        if(childCount != transform.childCount)
        {
            childCount = transform.childCount;
            update_container();
        }
    }

    public void update_container()
    {
        width = 0;
        height = 0;
        items.Clear();
        boxes.Clear();

        foreach(Transform transform_child in transform)
        {
            if(transform_child.gameObject.activeInHierarchy)
            {
                UIBounds ui_bounds = transform_child.GetComponent<UIBounds>();

                if(ui_bounds != null)
                {
                    Bounds b = ui_bounds.bounds;

                    items.Add(ui_bounds.transform);
                    boxes.Add(b);

                    width += b.size.x;
                    if(b.size.y > height)
                    {
                        height = b.size.y;
                    }
                }
            }
        }

        Vector2 p = PivotToRatio();

        offset = CalculateOffset(width / 2, height / 2);

        offset.x += -(width / 2) * p.x + (width / 2) * p.x;

        float dx = 0;

        for(int i = 0; i < items.Count; ++i)
        {
            // With pivot center (p.x 0) and child widths 2 and 4, width is 6 and the child centres
            // land at x -2 and 1, spanning -3..3. With a nonzero p.x the row starts at the pivot
            // edge and runs away from it: for pivot left the first child sits at 0..2, and for
            // pivot right the first child is rightmost. On y, top aligns the children's top edges
            // to the pivot, bottom aligns their bottom edges, and center centres them.
            items[i].localPosition = offset + new Vector3(p.x != 0 ? -(dx + boxes[i].extents.x + width / 2) * p.x : dx + boxes[i].extents.x - width / 2, (height / 2 - boxes[i].size.y / 2 - height) * p.y, 0);
            dx += boxes[i].size.x;
        }
    }

    public Vector2 PivotToRatio()
    {
        switch(pivot)
        {
            case Pivot.center:
                return Vector2.zero;
            case Pivot.top:
                return new Vector2(0, 1);
            case Pivot.bottom:
                return new Vector2(0, -1);
            case Pivot.left:
                return new Vector2(-1, 0);
            case Pivot.rigth:
                return new Vector2(1, 0);
            case Pivot.top_left:
                return new Vector2(-1, 1);
            case Pivot.top_right:
                return new Vector2(1, 1);
            case Pivot.bottom_left:
                return new Vector2(-1, -1);
            case Pivot.bottom_right:
                return new Vector2(1, -1);
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Returns the pivot point relative to the row's centre, with signs opposite to
    /// AbstractAligner's; bounds subtracts it from position to find the centre.
    /// </summary>
    public Vector2 CalculateOffset(float width, float height)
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
                return new Vector2(-width, 0);
            case Pivot.rigth:
                return new Vector2(width, 0);
            case Pivot.top_left:
                return new Vector2(-width, height);
            case Pivot.top_right:
                return new Vector2(width, height);
            case Pivot.bottom_left:
                return new Vector2(-width, -height);
            case Pivot.bottom_right:
                return new Vector2(width, -height);
        }

        return Vector2.zero;
    }
}
