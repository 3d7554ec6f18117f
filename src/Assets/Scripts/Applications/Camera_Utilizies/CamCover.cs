/*
 * When the camera is wider than its allowed aspect, this runs every assigned aligner once at
 * start, and again each frame if every_frame is set. Otherwise the object deactivates itself, so
 * Update never runs.
 */
using UnityEngine;

public class CamCover : MonoBehaviour
{
    [SerializeField]
    AbstractAligner[] aligners;
    [SerializeField]
    CameraBounds cam;

    [SerializeField]
    bool every_frame;

    private void Start()
    {
        if (cam.wide_aspect)
            for (int i = 0; i < aligners.Length; i++) aligners[i].align();
        else
            gameObject.SetActive(false);
    }
    private void Update()
    {
        if (every_frame)
            for (int i = 0; i < aligners.Length; i++) aligners[i].align();
    }
}
