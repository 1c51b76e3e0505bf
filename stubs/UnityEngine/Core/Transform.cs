// Stand-in for Unity's Transform and RectTransform (UnityEngine): hierarchy, placeholder-making Find, 2D positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineHost.RemoveRoot(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (!go.m_Template && !go.m_Destroyed) EngineHost.AddRoot(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!wasActive && go.activeInHierarchy) EngineHost.AwakeTree(go);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        // An existing child by path, else a blank placeholder child for each missing segment.
        public Transform Find(string n)
        {
            return Walk(n, true);
        }

        internal Transform FindExisting(string n)
        {
            return Walk(n, false);
        }

        private Transform Walk(string n, bool makePlaceholders)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.m_Children.Find(child => child.gameObject.m_Name == part);
                if (next == null)
                {
                    if (!makePlaceholders) return null;
                    GameObject go = new GameObject(part, true, t.gameObject.m_Template);
                    go.transform.m_Parent = t;
                    t.m_Children.Add(go.transform);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            // World position here scales the local offset by the parent's scale but ignores the
            // parent's rotation, which Unity applies.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_LocalPosition, m_Parent.lossyScale); }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal void CopyFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalRotation = t.m_LocalRotation;
            m_LocalScale = t.m_LocalScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // This maps straight to the local x and y. This stub has no anchors or pivot, which
            // Unity measures anchoredPosition from.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }

        internal void CopyFrom(RectTransform t)
        {
            base.CopyFrom(t);
            sizeDelta = t.sizeDelta;
        }
    }
}
