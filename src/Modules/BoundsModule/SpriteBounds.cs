/*
 * Reports a SpriteRenderer's bounds and raises on_change once at Start, then only when
 * UpdateBounds is called, for example after the sprite changes.
 */
using UnityEngine;

public class SpriteBounds : UIBounds
{
    [SerializeField]
    SpriteRenderer target;

    public override Bounds bounds
    {
        get { return target.bounds; }
    }

    void Start()
    {
        UpdateBounds();
    }

    public void UpdateBounds()
    {
        if(target == null)
        {
            return;
        }

        raise_change_event();
    }
}
