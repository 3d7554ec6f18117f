/*
 * Shows a localized tip while the mouse is over this object and hides it when the mouse leaves.
 */
using UnityEngine;

public class TextTooltipTarget : MonoBehaviour
{
    [SerializeField] private UIBounds self;
    [SerializeField] private LocalizedString tip;
    [SerializeField] private Vector2 pivot;
    [SerializeField] private Vector2 tip_pivot;

    private bool mouse_in;

    private void OnEnable()
    {
        this.mouse_in = false;
    }

    private void OnDisable()
    {
        // Hides the tip when the object is disabled under the mouse, so the tip does not stay on
        // screen.
        if (mouse_in)
        {
            this.OnMouseExit();
        }
    }

    private void OnMouseEnter()
    {
        this.mouse_in = true;
        UI.tip.show_quick_text(tip.value, self.bounds, tip_pivot, pivot);
    }

    private void OnMouseExit()
    {
        this.mouse_in = false;
        UI.tip.hide();
    }
}
