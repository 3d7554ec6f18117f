/*
 * A clickable building area shaped by a polygon collider. Hovering shows a line outline. Clicking
 * opens the linked window, zooms OutsideCamera toward text_point and fires on_click.
 * show_knock_message shows localized text at that same point. rebuild copies the collider's first
 * path into the outline.
 */
using TMPro;
using UnityEngine;

public class PolygonButton : MonoBehaviour
{
    [SerializeField] LineRenderer outline;
    [SerializeField] PolygonCollider2D shape;
    [SerializeField] BiuldingWindow window;
    [SerializeField] Transform text_point;
    [SerializeField] LocalizedString knock_text;
    [SerializeField] UnityEngine.Events.UnityEvent on_click;
    [SerializeField] GameObject glow;

    // Start is called before the first frame update
    void Start()
    {
        outline.gameObject.SetActive(false);
        glow.SetActive(false);
    }

    void OnMouseDown()
    {        
        if(window != null)
        {
            // The camera moves only when a window is linked, but on_click fires on every click.
            window.show();
            OutsideCamera.self.move_to(text_point.position);
        }

        on_click.Invoke();
    }

    public void show_knock_message()
    {        
        UI.text.show_message(text_point.position, knock_text.value, Color.white);
    }

    public void show_outline()
    {
        outline.gameObject.SetActive(true);
    }

    public bool has_window()
    {
        return window != null;
    }

    public void hide_outline()
    {
        outline.gameObject.SetActive(false);
    }

    void OnMouseEnter()
    {
        show_outline();
    }

    void OnMouseExit()
    {
        hide_outline();
    }

    [ContextMenu("rebuild")]
    void rebuild()
    {
        // Only path 0 is copied, so any other paths of the collider get no outline.
        var path = shape.GetPath(0);

        outline.positionCount = path.Length;

        for (int i = 0; i < path.Length; i++)
        {
            outline.SetPosition(i, path[i]);
        }
    }
}
