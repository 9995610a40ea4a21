// Stand-in for UnityEngine's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider,
// CharacterController, Rigidbody): shapes with world bounds from their transform (position, rotation,
// lossyScale); no simulation. CharacterController.Move moves the transform.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }

        public float contactOffset { get; set; } = 0.01f;

        public Material sharedMaterial { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // The box in local space whose world axis-aligned box is the collider's bounds.
        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox();
                Vector3 c = local.center;
                Vector3 e = local.extents;
                Bounds world = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(transform.TransformPoint(c + corner));
                }
                return world;
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.RaycastCollider(this, ray, maxDistance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, Vector3.one * (radius * 2f));
        }

        // The world radius: the local radius times the largest scale component.
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // 0 = X, 1 = Y, 2 = Z axis.
        public int direction { get; set; } = 1;

        internal override Bounds LocalBox()
        {
            float length = Mathf.Max(height, radius * 2f);
            Vector3 size = Vector3.one * (radius * 2f);
            size[direction] = length;
            return new Bounds(center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public float minMoveDistance { get; set; } = 0.001f;
        public bool detectCollisions { get; set; } = true;
        public bool enableOverlapRecovery { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        private bool hasGround;
        private float groundHeight;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }

        // Moves the transform by motion. There is no terrain here: the ground is flat at the height where
        // the controller last stood, so a move never sinks below it and lands on it.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            if (!hasGround || isGrounded)
            {
                groundHeight = from.y;
                hasGround = true;
            }
            Vector3 to = from + motion;
            isGrounded = to.y <= groundHeight;
            if (isGrounded)
            {
                to.y = groundHeight;
            }
            transform.position = to;
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        // Moves at speed (units per second) along the ground; gravity has nothing to pull towards here.
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }
}
