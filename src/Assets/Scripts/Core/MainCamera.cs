/*
 * Caches Camera.main on first use and looks it up again once the cached camera is null or
 * destroyed; mouse passes through GM's pointer position.
 */
using UnityEngine;

public static class MainCamera
{
    static Camera camera;

    public static Camera self
    {
        get
        {
            if (camera == null)
            {
                camera = Camera.main;
            }
            return camera;
        }
    }

    public static Vector3 mouse => GM.mouse_position;
}
