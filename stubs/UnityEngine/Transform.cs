// Stand-in for Unity: plain replacements of Transform and RectTransform (not Unity's code).
// No rotation: the game never rotates a transform; positions compose through parents' position and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localScl = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScl;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, o = position;
            return new Vector3(o.x + p.x * s.x, o.y + p.y * s.y, o.z + p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, o = position;
            return new Vector3(Div(p.x - o.x, s.x), Div(p.y - o.y, s.y), Div(p.z - o.z, s.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            Engine.Reparent(this, p);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
        }

        // Path search below this transform: "a/b/c" (direct children at each step), inactive ones included.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Unity gives a root object its place among the scene's roots; a transform without a
        /// parent gives 0 here, and SetSiblingIndex leaves it where it is.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    // Anchors sit at the parent's pivot and the pivot is centred: anchoredPosition is the x and y of
    // localPosition, and rect is sizeDelta around the pivot.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
        public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
    }
}
