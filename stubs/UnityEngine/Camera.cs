// Stand-in for UnityEngine (Unity is not here): the orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        internal static Vector2 ScreenSize = new Vector2(1920f, 1080f);

        public float orthographicSize = 5f;

        public Camera()
        {
            all.Add(this);
        }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                // Picks the first enabled camera in a scene whatever its tag, while Unity requires
                // the MainCamera tag.
                return all.Find(c => c.enabled && Physics2DWorld.InScene(c.gameObject));
            }
        }

        public float aspect => ScreenSize.x / ScreenSize.y;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = orthographicSize * 2f;
            var local = new Vector3((position.x / ScreenSize.x - 0.5f) * height * aspect, (position.y / ScreenSize.y - 0.5f) * height, position.z);
            return transform.position + transform.rotation.Rotate(local);
        }

        internal Vector3 WorldToScreenPoint(Vector3 position)
        {
            float height = orthographicSize * 2f;
            Vector3 local = Quaternion.Inverse(transform.rotation).Rotate(position - transform.position);
            return new Vector3((local.x / (height * aspect) + 0.5f) * ScreenSize.x, (local.y / height + 0.5f) * ScreenSize.y, local.z);
        }
    }
}
