// Stand-in for UnityEngine (Unity is not here): the OnMouse messages to the collider under the mouse.
namespace UnityEngine
{
    internal static class MouseRouter
    {
        static GameObject last_hit;
        static GameObject down_hit;

        internal static void Reset()
        {
            last_hit = null;
            down_hit = null;
        }

        internal static void Route()
        {
            Camera camera = Camera.main;
            if (camera == null)
                return;
            Vector3 mouse = Input.mousePosition;
            var ray = new Ray(camera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 0f)), camera.transform.rotation.Rotate(new Vector3(0f, 0f, 1f)));
            // Only 2D colliders are hit by this ray, while Unity also sends these mouse messages
            // to objects with 3D colliders.
            Collider2D collider = Physics2D.GetRayIntersection(ray, float.PositiveInfinity, Physics2D.DefaultRaycastLayers).collider;
            GameObject hit = collider == null ? null : collider.attachedRigidbody == null ? collider.gameObject : collider.attachedRigidbody.gameObject;
            if (Input.GetMouseButtonDown(0))
            {
                if (hit != null)
                {
                    down_hit = hit;
                    Engine.SendMessage(down_hit, "OnMouseDown");
                }
            }
            else if (!Input.GetMouseButton(0))
            {
                if (down_hit != null)
                {
                    if (hit == down_hit)
                        Engine.SendMessage(down_hit, "OnMouseUpAsButton");
                    Engine.SendMessage(down_hit, "OnMouseUp");
                    down_hit = null;
                }
            }
            else if (down_hit != null)
                Engine.SendMessage(down_hit, "OnMouseDrag");
            if (hit == last_hit)
            {
                if (hit != null)
                    Engine.SendMessage(hit, "OnMouseOver");
            }
            else
            {
                if (last_hit != null)
                    Engine.SendMessage(last_hit, "OnMouseExit");
                if (hit != null)
                {
                    Engine.SendMessage(hit, "OnMouseEnter");
                    Engine.SendMessage(hit, "OnMouseOver");
                }
            }
            last_hit = hit;
        }
    }
}
