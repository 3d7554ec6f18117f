/*
 * Keeps a BoundsConainer's layout current when this element's bounds change or the element is
 * enabled or disabled, cases the container's child-count check does not catch.
 */
using UnityEngine;

public class BoundsConainerElement : MonoBehaviour
{
    [SerializeField]
    BoundsConainer container;

    [SerializeField]
    UIBounds bounds;

    void Start()
    {
        bounds.on_change += container.update_container;
    }

    void OnDisable()
    {
        container.update_container();
    }

    void OnEnable()
    {
        container.update_container();
    }
}
