// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and the position, rotation and scale it holds.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>
        /// With worldPositionStays true this stub keeps only world position and rotation and leaves
        /// localScale unchanged, while Unity also adjusts the local scale so that the world scale
        /// stays the same.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SceneManagement.SceneData oldScene = root.gameObject.m_scene;
            List<Behaviour> affected = wasActive ? gameObject.ActiveBehavioursInHierarchy() : null;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            World.Reparented(gameObject, oldScene);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (wasActive && !gameObject.activeInHierarchy)
            {
                foreach (Behaviour b in affected) b.Deactivated();
            }
            else if (!wasActive && gameObject.activeInHierarchy)
            {
                gameObject.BecomeAlive();
            }
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = m_localRotation * Vector3.Scale(m_localScale, point) + m_localPosition;
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (m_parent != null) point = m_parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(m_localRotation) * (point - m_localPosition);
            return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }

    /// <summary>
    /// Only Self is defined, so Rotate can never take its world-space branch, unlike Unity's Space,
    /// which also has World.
    /// </summary>
    public enum Space { Self }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        /// <summary>
        /// Built from sizeDelta alone, so it matches Unity only while anchorMin equals anchorMax;
        /// Unity also adds the anchor span times the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal void CopyLayout(RectTransform o)
        {
            anchoredPosition = o.anchoredPosition;
            sizeDelta = o.sizeDelta;
            anchorMin = o.anchorMin;
            anchorMax = o.anchorMax;
            pivot = o.pivot;
        }
    }
}
