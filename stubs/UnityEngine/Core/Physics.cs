// Stand-in for UnityEngine.Physics, LayerMask, Ray, RaycastHit: queries against the colliders' world
// bounds (spheres by their radius), no simulation. Each FixedUpdate (Step) sends OnTriggerEnter,
// OnTriggerStay and OnTriggerExit(Collider other) to the scripts on both objects wherever an enabled
// trigger overlaps another enabled collider (Exit also when one is disabled, deactivated or destroyed).
// Colliders of one hierarchy (one body) do not touch each other; ignored pairs and layers are kept.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore)
            {
                ignoredPairs.Add((collider1, collider2));
                ignoredPairs.Add((collider2, collider1));
            }
            else
            {
                ignoredPairs.Remove((collider1, collider2));
                ignoredPairs.Remove((collider2, collider1));
            }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            IgnoreLayerCollision(layer1, layer2, true);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                ignoredLayers.Add((layer1, layer2));
                ignoredLayers.Add((layer2, layer1));
            }
            else
            {
                ignoredLayers.Remove((layer1, layer2));
                ignoredLayers.Remove((layer2, layer1));
            }
        }

        // ---- queries ----

        private static IEnumerable<Collider> Active(int layerMask)
        {
            bool hitTriggers = queriesHitTriggers;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && (hitTriggers || !c.isTrigger))
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Only sphere colliders keep their shape. Every other collider is tested by its
        /// axis-aligned world bounds, so rotated boxes, capsules and meshes overlap a larger region
        /// than in Unity, which uses the real shape.
        /// </summary>
        private static bool Overlaps(Collider c, Vector3 point, float radius)
        {
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null)
            {
                return (sphere.bounds.center - point).magnitude <= sphere.WorldRadius + radius;
            }
            return c.bounds.SqrDistance(point) <= radius * radius;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Active(AllLayers).Where(c => Overlaps(c, position, radius)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Every hit along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Active(layerMask))
            {
                RaycastHit hit;
                if (RaycastCollider(c, ray, maxDistance, out hit))
                {
                    hits.Add(hit);
                }
            }
            // Hits are sorted nearest first here; Unity returns RaycastAll hits in no defined
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Slab test of the ray against the collider's world box (a sphere collider: against its sphere).
        internal static bool RaycastCollider(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            float distance;
            Vector3 normal;
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null)
            {
                Vector3 center = sphere.bounds.center;
                float r = sphere.WorldRadius;
                Vector3 oc = o - center;
                float b = Vector3.Dot(oc, d);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0f)
                {
                    return false;
                }
                float sq = Mathf.Sqrt(disc);
                distance = -b - sq;
                // A ray that starts inside the sphere takes the far root and hits where it leaves;
                // Unity does not report colliders that contain the ray's origin.
                if (distance < 0f)
                {
                    distance = -b + sq;
                    if (distance < 0f)
                    {
                        return false;
                    }
                }
                normal = (o + d * distance - center).normalized;
            }
            else
            {
                Bounds box = c.bounds;
                Vector3 min = box.min;
                Vector3 max = box.max;
                float tNear = float.NegativeInfinity;
                float tFar = float.PositiveInfinity;
                int nearAxis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-9f)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                        {
                            return false;
                        }
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i];
                    float t2 = (max[i] - o[i]) / d[i];
                    if (t1 > t2)
                    {
                        float tmp = t1;
                        t1 = t2;
                        t2 = tmp;
                    }
                    if (t1 > tNear)
                    {
                        tNear = t1;
                        nearAxis = i;
                    }
                    tFar = Mathf.Min(tFar, t2);
                    if (tNear > tFar || tFar < 0f)
                    {
                        return false;
                    }
                }
                // A ray that starts inside the box gets a hit at distance 0 here, whereas Unity
                // skips colliders that contain the origin.
                distance = Mathf.Max(0f, tNear);
                normal = Vector3.zero;
                normal[nearAxis] = d[nearAxis] > 0f ? -1f : 1f;
            }
            if (distance > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit(c, o + d * distance, normal, distance);
            return true;
        }

        // ---- triggers ----

        private static bool SameBody(Collider a, Collider b)
        {
            return a.transform.root == b.transform.root && (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform));
        }

        private static bool Touch(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider;
            SphereCollider sb = b as SphereCollider;
            if (sa != null)
            {
                return Overlaps(b, sa.bounds.center, sa.WorldRadius);
            }
            if (sb != null)
            {
                return Overlaps(a, sb.bounds.center, sb.WorldRadius);
            }
            return a.bounds.Intersects(b.bounds);
        }

        private static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        // One physics step: trigger messages for pairs that start, keep or stop overlapping.
        internal static void Step()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    // Pairs of two solid colliders are skipped, so no OnCollision messages ever
                    // occur. No Rigidbody is required either, while Unity sends trigger events
                    // only when at least one of the two objects has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    if (a.gameObject == b.gameObject || SameBody(a, b) || ignoredPairs.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
                    {
                        continue;
                    }
                    if (Touch(a, b))
                    {
                        now.Add(OrderPair(a, b));
                    }
                }
            }
            List<(Collider, Collider)> before = touching;
            touching = now;
            HashSet<(Collider, Collider)> beforeSet = new HashSet<(Collider, Collider)>(before);
            HashSet<(Collider, Collider)> nowSet = new HashSet<(Collider, Collider)>(now);
            foreach ((Collider a, Collider b) in before)
            {
                if (!nowSet.Contains((a, b)))
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                Send(a, b, beforeSet.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        private static (Collider, Collider) OrderPair(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        private static void Send(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        // To the scripts on the collider's object, and on its Rigidbody's object when that is a parent.
        private static void SendTo(Collider self, Collider other, string message)
        {
            if (ReferenceEquals(self.gameObject, null) || self.gameObject.destroyed)
            {
                return;
            }
            SendToObject(self.gameObject, other, message);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                SendToObject(body.gameObject, other, message);
            }
        }

        private static void SendToObject(GameObject target, Collider other, string message)
        {
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                // Disabled scripts get only OnTriggerExit here; Unity sends every trigger message
                // to disabled MonoBehaviours as well.
                if (m != null && !m.destroyed && (message == "OnTriggerExit" || m.enabled))
                {
                    Messages.Send(m, message, other);
                }
            }
        }

        internal static void Reset()
        {
            touching.Clear();
            ignoredPairs.Clear();
            ignoredLayers.Clear();
        }
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only collider, point, normal, distance and transform exist; Unity's RaycastHit also has
        /// rigidbody, triangleIndex, textureCoord and more.
        /// </summary>
        private readonly Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider == null ? null : hitCollider.transform; }
        }
    }

    // Stand-in for UnityEngine.LayerMask: a bit mask of layers; layer names are Unity's built-in ones
    // plus the game's ("Animals", "Cubs" ...).
    public struct LayerMask
    {
        /// <summary>
        /// Only NameToLayer and the int conversions are provided; Unity's LayerMask also has
        /// LayerToName and GetMask.
        /// </summary>
        private static readonly string[] layerNames = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
            layerNames[8] = "Player";
            layerNames[9] = "Animals";
            layerNames[10] = "Cubs";
            layerNames[11] = "Ground";
            layerNames[12] = "Terrain";
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(layerNames, layerName);
        }
    }
}
