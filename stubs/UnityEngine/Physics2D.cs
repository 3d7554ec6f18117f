// Stand-in for UnityEngine (Unity is not here): 2D colliders, bodies, queries and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var results = new RaycastHit2D[1];
            RaycastNonAlloc(origin, direction, results, distance, layerMask);
            return results[0];
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            float length = direction.magnitude;
            Vector2 segment = length == 0f ? Vector2.zero : direction * (distance / length);
            var hits = new List<(float, RaycastHit2D)>();
            foreach (Collider2D c in Physics2DWorld.Active(layerMask))
            {
                float t = c.shape.Cast(origin, segment);
                if (t >= 0f)
                    hits.Add((t, new RaycastHit2D { collider = c, point = origin + segment * t }));
            }
            return Physics2DWorld.Fill(hits.OrderBy(h => h.Item1).Select(h => h.Item2), results);
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            var hits = new List<(float, RaycastHit2D)>();
            foreach (Collider2D c in Physics2DWorld.Active(layerMask))
            {
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 point = ray.origin + ray.direction * t;
                if (t >= 0f && t <= distance && c.shape.Contains(point))
                    hits.Add((t, new RaycastHit2D { collider = c, point = point }));
            }
            return hits.OrderBy(h => h.Item1).ThenByDescending(h => h.Item2.collider.GetInstanceID()).FirstOrDefault().Item2;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            var circle = new Shape { center = point, radius = radius };
            return Physics2DWorld.Fill(Physics2DWorld.Active(layerMask).Where(c => c.shape.Overlaps(circle)), results);
        }

        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            var rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
            var box = new Shape { points = Shape.Box(size).Select(p => (Vector2)(rotation.Rotate(p) + (Vector3)point)).ToArray() };
            return Physics2DWorld.Fill(Physics2DWorld.Active(layerMask).Where(c => c.shape.Overlaps(box)), results);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
    }

    public struct LayerMask
    {
        [SerializeField] int m_Bits;

        public static implicit operator int(LayerMask mask) => mask.m_Bits;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        public Rigidbody2D()
        {
            Physics2DWorld.bodies.Add(this);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Collider2D()
        {
            Physics2DWorld.colliders.Add(this);
        }

        internal virtual Shape shape => new Shape { points = new Vector2[0] };

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        public Bounds bounds => Physics2DWorld.Usable(this) ? shape.Bounds(transform.position.z) : new Bounds();

        public bool OverlapPoint(Vector2 point) => Physics2DWorld.Usable(this) && shape.Contains(point);

        internal Shape Transformed(IEnumerable<Vector2> points)
        {
            return new Shape { points = points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray() };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Shape shape => Transformed(Shape.Box(size));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Shape { center = transform.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)) };
            }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Shape shape => Transformed(points);

        /// <summary>
        /// The index is ignored and the one point list is returned, whereas Unity returns the path
        /// with that index.
        /// </summary>
        public Vector2[] GetPath(int index) => points;
    }

    internal struct Shape
    {
        internal Vector2[] points;
        internal Vector2 center;
        internal float radius;

        internal static Vector2[] Box(Vector2 size)
        {
            float x = size.x * 0.5f;
            float y = size.y * 0.5f;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        internal Bounds Bounds(float z)
        {
            if (points == null)
                return new Bounds(new Vector3(center.x, center.y, z), new Vector3(radius * 2f, radius * 2f, 0f));
            if (points.Length == 0)
                return new Bounds();
            var bounds = new Bounds();
            bounds.min = new Vector3(points.Min(p => p.x), points.Min(p => p.y), z);
            bounds.max = new Vector3(points.Max(p => p.x), points.Max(p => p.y), z);
            return bounds;
        }

        internal bool Contains(Vector2 point)
        {
            if (points == null)
                return Dot(point - center, point - center) <= radius * radius;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i];
                Vector2 b = points[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < a.x + (point.y - a.y) * (b.x - a.x) / (b.y - a.y))
                    inside = !inside;
            }
            return inside;
        }

        internal float Cast(Vector2 origin, Vector2 segment)
        {
            if (Contains(origin))
                return 0f;
            float best = -1f;
            if (points == null)
            {
                Vector2 m = origin - center;
                float a = Dot(segment, segment);
                float b = Dot(m, segment);
                float disc = b * b - a * (Dot(m, m) - radius * radius);
                if (a > 0f && b < 0f && disc >= 0f)
                    best = (-b - (float)Math.Sqrt(disc)) / a;
                return best <= 1f ? best : -1f;
            }
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 edge = points[i] - points[j];
                float denominator = Cross(segment, edge);
                if (denominator == 0f)
                    continue;
                Vector2 w = points[j] - origin;
                float t = Cross(w, edge) / denominator;
                float s = Cross(w, segment) / denominator;
                if (t >= 0f && t <= 1f && s >= 0f && s <= 1f && (best < 0f || t < best))
                    best = t;
            }
            return best;
        }

        internal bool Overlaps(Shape other)
        {
            if (points == null && other.points == null)
                return Dot(center - other.center, center - other.center) <= (radius + other.radius) * (radius + other.radius);
            if (points == null)
                return other.Overlaps(this);
            if (points.Length == 0 || other.points != null && other.points.Length == 0)
                return false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if (other.Cast(points[j], points[i] - points[j]) >= 0f)
                    return true;
            return Contains(other.points == null ? other.center : other.points[0]);
        }
    }

    internal static class Physics2DWorld
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            colliders.Clear();
            bodies.Clear();
            touching.Clear();
        }

        internal static bool InScene(GameObject go)
        {
            Transform root = go.transform;
            while (root.parent != null)
                root = root.parent;
            return go.activeInHierarchy && !root.gameObject.is_asset;
        }

        internal static bool Usable(Collider2D c) => c.enabled && InScene(c.gameObject);

        internal static List<Collider2D> Active(int layerMask)
        {
            colliders.RemoveAll(c => c == null);
            return colliders.FindAll(c => (layerMask & 1 << c.gameObject.layer) != 0 && Usable(c));
        }

        internal static int Fill<T>(IEnumerable<T> found, T[] results)
        {
            int count = 0;
            foreach (T item in found.Take(results.Length))
                results[count++] = item;
            return count;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f)
                return;
            bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D body in bodies.ToArray())
                if (InScene(body.gameObject))
                {
                    // Every body in the scene falls here. Unity applies no gravity to kinematic or
                    // static bodies, a type this stub has no way to set.
                    body.velocity += Physics2D.gravity * (body.gravityScale * dt);
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
            List<Collider2D> active = Active(~0);
            Rigidbody2D[] attached = active.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i];
                    Collider2D b = active[j];
                    // Only trigger overlaps are found. Unlike Unity, bodies pass through solid
                    // colliders and no OnCollision messages are sent.
                    if ((a.isTrigger || b.isTrigger) && attached[i] != attached[j] && a.shape.Overlaps(b.shape))
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
                Trigger(touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b);
            foreach ((Collider2D a, Collider2D b) in touching)
                if (!now.Contains((a, b)))
                    Trigger("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void Trigger(string message, Collider2D a, Collider2D b)
        {
            Send(message, a, b);
            Send(message, b, a);
        }

        static void Send(string message, Collider2D self, Collider2D other)
        {
            if (self == null)
                return;
            Engine.SendMessage(self.gameObject, message, other);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Engine.SendMessage(body.gameObject, message, other);
        }
    }
}
