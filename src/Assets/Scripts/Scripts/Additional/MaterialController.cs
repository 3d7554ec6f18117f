/*
 * Switches a renderer between a standard and a grayscale material by assigning the shared asset,
 * so no per-renderer material copy is made.
 */
using UnityEngine;

public class MaterialController : MonoBehaviour
{
    [SerializeField] Material standart;
    [SerializeField] Material grayscale;

    public void set_standart(Renderer renderer)
    {
        renderer.sharedMaterial = standart;
    }

    public void set_greyscale(Renderer renderer)
    {
        renderer.sharedMaterial = grayscale;
    }
}
