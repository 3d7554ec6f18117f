/*
 * Sets this object's local scale from the mobile vector in Awake, then runs the optional aligner
 * again so the layout matches the new scale. resize is public, so it can be called again later.
 */
using UnityEngine;

public class PlatformResize : MonoBehaviour
{
    [SerializeField] AbstractAligner aligner;
    [SerializeField] Vector3 editor = Vector3.one;
    [SerializeField] Vector3 webgl = Vector3.one;
    [SerializeField] Vector3 mobile = Vector3.one;

    void Awake()
    {
        resize();
    }

    public void resize()
    {
        transform.localScale = get_scale();

        if(aligner != null)
        {
            aligner.align();
        }
    }

    Vector3 get_scale()
    {
        return mobile;
    }
}
