// Stand-in for Unity's physics: bodies and colliders hold their values; there is no simulation, so forces move nothing and no contact is found.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8
    }

    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2 }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) { }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode) { }

        /// <summary>
        /// Sleep does nothing here, while Unity puts the body to sleep until a contact or a force
        /// wakes it.
        /// </summary>
        public void Sleep() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class Collider2D : Behaviour { }

    public sealed class PolygonCollider2D : Collider2D { }

    /// <summary>A contact, as the engine hands it to OnCollisionEnter.</summary>
    public class Collision
    {
        readonly Collider m_collider;

        internal Collision(Collider collider) { m_collider = collider; }

        public GameObject gameObject { get { return m_collider == null ? null : m_collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
    }
}
