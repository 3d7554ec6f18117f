/*
 * Each frame, records whether the mouse position, converted through the main camera, lies inside
 * the collider.
 */
using UnityEngine;

public class ScrollListMask : MonoBehaviour
{
    [SerializeField]
    private Collider2D box;

    public bool isMouseOver { get; private set; }

    private void Update()
    {
        isMouseOver = box.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }
}
