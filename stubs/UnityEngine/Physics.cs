// Stand-in for the Unity engine (not Unity itself): 2D queries over box and edge colliders,
// bodies that move by their velocity, contact messages between boxes, and the 3D ray against
// box colliders. No gravity, no collision response, no solver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class PhysicsMaterial2D : Object { }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>
        /// The velocity changes at once by force / mass times the frame's deltaTime, unlike Unity's
        /// Rigidbody2D.AddForce, which applies the force during its next physics step and leaves
        /// velocity unchanged until then.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.deltaTime; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal abstract float Distance(Vector2 point);

        internal virtual bool Raycast(Vector2 origin, Vector2 direction, float distance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }

        /// <summary>
        /// The box's extents never turn with the transform, so it stays axis-aligned whatever the
        /// rotation, unlike Unity's BoxCollider2D, which rotates with its transform.
        /// </summary>
        internal Vector2 Half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }

        internal override float Distance(Vector2 point)
        {
            Vector2 center = Center, half = Half;
            float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0);
            float dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = Center, b = other.Center, ha = Half, hb = other.Half;
            return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
        }

        internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            Vector2 center = Center, half = Half;
            float[] min = { center.x - half.x, center.y - half.y }, max = { center.x + half.x, center.y + half.y };
            if (!Physics.Slab(new[] { origin.x, origin.y }, new[] { direction.x, direction.y }, min, max, distance, out float t, out float[] normal))
                return false;
            hit = new RaycastHit2D
            {
                collider = this,
                point = origin + direction * t,
                normal = t == 0 && normal.All(n => n == 0) ? -direction : new Vector2(normal[0], normal[1]),
                distance = t
            };
            return true;
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public void Reset()
        {
            points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        }

        internal override float Distance(Vector2 point)
        {
            float best = float.MaxValue;
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector2 a = transform.TransformPoint(offset + points[i]), b = transform.TransformPoint(offset + points[i + 1]);
                Vector2 ab = b - a;
                float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude);
                best = Math.Min(best, (a + ab * t - point).magnitude);
            }
            return best;
        }

        internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector2 a = transform.TransformPoint(offset + points[i]), edge = (Vector2)transform.TransformPoint(offset + points[i + 1]) - a, w = a - origin;
                float cross = direction.x * edge.y - direction.y * edge.x;
                if (Math.Abs(cross) < 1e-8f) continue;
                float t = (w.x * edge.y - w.y * edge.x) / cross, s = (w.x * direction.y - w.y * direction.x) / cross;
                if (t < 0 || t > distance || s < 0 || s > 1 || (hit && t >= hit.distance)) continue;
                Vector2 normal = new Vector2(-edge.y, edge.x).normalized;
                hit = new RaycastHit2D { collider = this, point = origin + direction * t, normal = Vector3.Dot(normal, direction) > 0 ? -normal : normal, distance = t };
            }
            return hit;
        }
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Reads the layer names from the project's ProjectSettings/TagManager.asset.</summary>
        public static int NameToLayer(string layerName)
        {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string path = Path.Combine(folder.FullName, "ProjectSettings", "TagManager.asset");
                if (!File.Exists(path)) continue;
                List<string> names = File.ReadAllLines(path).SkipWhile(l => l.Trim() != "layers:").Skip(1)
                    .TakeWhile(l => l.StartsWith("  -")).Select(l => l.Substring(3).Trim()).ToList();
                return names.IndexOf(layerName);
            }
            return -1;
        }
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return World.Active<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>
        /// Here and in the other queries, the default mask of -1 takes every layer, Ignore Raycast
        /// included, unlike Unity, whose default Physics2D.DefaultRaycastLayers leaves that layer
        /// out.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => c.Distance(point) <= radius).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D nearest = default(RaycastHit2D);
            foreach (Collider2D collider in Colliders(layerMask))
                if (collider.Raycast(origin, direction.normalized, distance, out RaycastHit2D hit) && (!nearest || hit.distance < nearest.distance))
                    nearest = hit;
            return nearest;
        }

        /// <summary>
        /// The circle is sampled at steps of half its radius, at least 0.01, rather than swept. The
        /// hit's point is the circle's centre at the first overlapping step, and its normal is the
        /// reversed direction, unlike Unity's CircleCast, which reports the contact point and the
        /// surface normal.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            direction = direction.normalized;
            for (float travelled = 0; ; travelled = Math.Min(travelled + Math.Max(radius / 2, 0.01f), distance))
            {
                Vector2 center = origin + direction * travelled;
                Collider2D collider = OverlapCircle(center, radius, layerMask);
                if (collider) return new RaycastHit2D { collider = collider, point = center, normal = -direction, distance = travelled };
                if (travelled >= distance || direction == Vector2.zero) return default(RaycastHit2D);
            }
        }

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in World.Active<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            List<BoxCollider2D> boxes = World.Active<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].attachedRigidbody || boxes[j].attachedRigidbody) && boxes[i].Overlaps(boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            // Only Enter and Exit messages are sent, unlike Unity, which also sends
            // OnCollisionStay2D and OnTriggerStay2D on each step that a pair stays in contact.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Contact(pair, "Exit");
            touching = now;
        }

        static void Contact((BoxCollider2D, BoxCollider2D) pair, string phase)
        {
            var (a, b) = pair;
            if (a.isTrigger || b.isTrigger)
            {
                World.SendToObject(a.gameObject, "OnTrigger" + phase + "2D", b);
                World.SendToObject(b.gameObject, "OnTrigger" + phase + "2D", a);
                return;
            }
            World.SendToObject(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = b.gameObject, collider = b });
            World.SendToObject(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = a.gameObject, collider = a });
        }

        internal static void Reset() { touching.Clear(); }
    }

    public enum ForceMode { Force }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>
        /// The mode is ignored and the velocity changes at once, unlike Unity, where the mode
        /// chooses force, acceleration, impulse or velocity change and the change is applied at the
        /// next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass * Time.deltaTime; }
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Boxes are tested axis-aligned and on every layer. A ray that starts inside a box hits it
        /// at distance 0 with a zero normal, unlike Unity's Physics.Raycast, which does not report
        /// colliders that contain the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (BoxCollider box in World.Active<BoxCollider>())
            {
                Vector3 center = box.transform.TransformPoint(box.center), half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                float[] min = { center.x - half.x, center.y - half.y, center.z - half.z };
                float[] max = { center.x + half.x, center.y + half.y, center.z + half.z };
                Vector3 o = ray.origin, d = ray.direction;
                if (Slab(new[] { o.x, o.y, o.z }, new[] { d.x, d.y, d.z }, min, max, maxDistance, out float t, out float[] n) && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = o + d * t, normal = new Vector3(n[0], n[1], n[2]), distance = t };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>A ray against an axis-aligned box: the entry distance and the entry face's normal.</summary>
        internal static bool Slab(float[] origin, float[] direction, float[] min, float[] max, float maxDistance, out float entry, out float[] normal)
        {
            entry = 0;
            float exit = maxDistance;
            normal = new float[origin.Length];
            for (int axis = 0; axis < origin.Length; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis]) return false;
                    continue;
                }
                float near = ((direction[axis] > 0 ? min[axis] : max[axis]) - origin[axis]) / direction[axis];
                float far = ((direction[axis] > 0 ? max[axis] : min[axis]) - origin[axis]) / direction[axis];
                if (near > entry)
                {
                    entry = near;
                    normal = new float[origin.Length];
                    normal[axis] = direction[axis] > 0 ? -1 : 1;
                }
                exit = Math.Min(exit, far);
                if (entry > exit) return false;
            }
            return true;
        }

        internal static void Simulate()
        {
            foreach (Rigidbody body in World.Active<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
        }
    }
}
