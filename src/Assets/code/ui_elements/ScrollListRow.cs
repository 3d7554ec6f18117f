/*
 * Row element whose hit area is its UIGrid's bounds. Pointer stay and exit calls are forwarded to
 * a BoundsSystem built in Awake over its TouchControls.
 */
using UnityEngine;

public class ScrollListRow : ScrollListElement
{
    [SerializeField]
    protected UIGrid grid;

    [SerializeField]
    private TouchControls[] controlds;

    public BoundsSystem bounds_system { get; private set;}
    
    private void Awake()
    {
        bounds_system = new BoundsSystem(controlds);
    }
    
    public override void pointer_exit()
    {
        // An exit passes false with a zero point, so the bounds system sees the pointer as
        // outside.
        if(bounds_system != null)
            bounds_system.update(false, Vector3.zero);
    }

    public override void pointer_stay(Vector3 point)
    {
        if( bounds_system != null)
            bounds_system.update(true, point);
    }

    public override bool contains(Vector3 point)
    {
        return Matan.point_in(grid.bounds, point);
    }

    [ContextMenu("collect controls")]
    private void collect()
    {
        // No includeInactive flag is passed, so only active child controls are gathered.
        controlds = GetComponentsInChildren<TouchControls>();
    }
}
