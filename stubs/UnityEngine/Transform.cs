// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, position, rotation, scale) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] private Vector3 localPos;
        [NonSerialized] private Quaternion localRot = Quaternion.identity;
        [NonSerialized] private Vector3 localScl = Vector3.one;

        internal Transform() { }

        public virtual Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 position
        {
            get => parentTransform != null ? parentTransform.TransformPoint(localPosition) : localPosition;
            set => localPosition = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentTransform != null ? parentTransform.rotation * localRot : localRot;
            set => localRot = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScl) : localScl;

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRot * Vector3.Scale(localScl, point);
            return parentTransform != null ? parentTransform.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform != null ? parentTransform.InverseTransformPoint(point) : point;
            return Divide(Quaternion.Inverse(localRot) * (p - localPosition), localScl);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal static Vector3 Divide(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRot = localRot * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }


        // ---- hierarchy ----

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform)) return;
            for (Transform t = p; t != null; t = t.parentTransform)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform can't be its own ancestor"); return; }
            Engine.ChangeActivation(gameObject, () =>
            {
                Vector3 wp = position;
                Quaternion wr = rotation;
                Vector3 ws = lossyScale;
                SetParentRaw(p);
                if (worldPositionStays)
                {
                    rotation = wr;
                    localScale = p != null ? Divide(ws, p.lossyScale) : ws;
                    position = wp;
                }
            });
        }

        internal void SetParentRaw(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws
        /// its own exception for a child index out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex()
        {
            if (parentTransform != null) return parentTransform.children.IndexOf(this);
            return Engine.LiveObjects().Where(g => g.transform.parentTransform == null).Select(g => g.transform).ToList().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is here; in Unity the call also reorders root
            // objects in the scene hierarchy.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] private Vector2 anchoredPos;
        [NonSerialized] private float localZ;

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => anchoredPos;
            set => anchoredPos = value;
        }

        /// <summary>
        /// Internal here, while Unity's RectTransform exposes anchoredPosition3D publicly.
        /// </summary>
        internal Vector3 anchoredPosition3D
        {
            get => new Vector3(anchoredPos.x, anchoredPos.y, localZ);
            set { anchoredPos = value; localZ = value.z; }
        }

        private Rect ParentRect => parentTransform is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        private Vector2 Size
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        // Where the anchors put the pivot when anchoredPosition is zero, in the parent's local space.
        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 aMin = new Vector2(pr.x + pr.width * anchorMin.x, pr.y + pr.height * anchorMin.y);
                Vector2 aMax = new Vector2(pr.x + pr.width * anchorMax.x, pr.y + pr.height * anchorMax.y);
                return aMin + Vector2.Scale(aMax - aMin, pivot);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 p = AnchorReference + anchoredPos;
                return new Vector3(p.x, p.y, localZ);
            }
            set
            {
                anchoredPos = (Vector2)value - AnchorReference;
                localZ = value.z;
            }
        }
    }
}
