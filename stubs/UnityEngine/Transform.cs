// Stand-in for Unity's Transform and RectTransform (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTrans;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        /// <summary>The game only sets the identity, which clears the rotation.</summary>
        public Quaternion localRotation
        {
            set => localEulerAngles = Vector3.zero;
        }

        /// <summary>World position from the parents' positions and scales (rotation ignored).</summary>
        public Vector3 position
        {
            get => parentTrans is null ? localPosition : parentTrans.position + Vector3.Scale(parentTrans.lossyScale, localPosition);
            set => localPosition = parentTrans is null ? value : Vector3.Unscale(value - parentTrans.position, parentTrans.lossyScale);
        }

        public Vector3 lossyScale => parentTrans is null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale);

        public Transform parent => parentTrans;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p is null ? scale : Vector3.Unscale(scale, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy)
            {
                GameObject.Propagate(gameObject, !was);
            }
        }

        internal void Attach(Transform p)
        {
            parentTrans?.children.Remove(this);
            parentTrans = p;
            p?.children.Add(this);
        }

        /// <summary>The child at the '/'-separated path; missing children are made as blank objects.</summary>
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = cur.children.Find(c => c.name == part);
                if (next is null)
                {
                    next = new GameObject(part, cur.gameObject.asset).transform;
                    next.Attach(cur);
                }
                cur = next;
            }
            return cur;
        }

        internal virtual void CopyFrom(Transform s)
        {
            localPosition = s.localPosition;
            localScale = s.localScale;
            localEulerAngles = s.localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            var r = (RectTransform)s;
            sizeDelta = r.sizeDelta;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            offsetMin = r.offsetMin;
            offsetMax = r.offsetMax;
        }
    }
}
