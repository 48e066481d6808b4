// Stand-in for Unity's cameras, renderers and Animator: they hold what the scripts set; nothing is drawn and no clip plays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object, or null.</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        /// <summary>Screen pixels are world units here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's own material, made on first use.</summary>
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }

        /// <summary>No mesh: an empty box at the object's position.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        internal readonly List<string> m_triggers = new List<string>();

        public void SetTrigger(string name) { m_triggers.Add(name); }
    }
}
