// Stand-in for Unity's UnityEngine.Transform (headless engine): hierarchy and local/world TRS.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Scales are multiplied axis by axis and parent rotations are ignored; Unity's lossyScale
        /// also takes the rotations into account.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        /// <summary>Moves in local space (Unity's default Space.Self).</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        /// <summary>Setting the parent keeps the world position (as SetParent(p, true)).</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            if (p == parentTransform) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: cannot parent " + name + " under its own child"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = owner.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.owner.isTemplate) owner.SetTemplate();
                owner.SetKeep(p.owner.keep);
            }
            if (worldPositionStays)
            {
                rotation = wr;
                localScl = p == null ? ws : Divide(ws, p.lossyScale);
                position = wp;
            }
            if (wasActive != owner.activeInHierarchy) Engine.ActiveChanged(owner);
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException about the child being out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            // Root objects have no sibling list in this stub, so the call does nothing for them;
            // Unity reorders the roots of the scene.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true;
            return false;
        }

        /// <summary>
        /// Enumerates a copy of the children, so adding or removing children during the loop does
        /// not change what it visits; Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Swaps this Transform for a RectTransform (as adding a RectTransform does in Unity).</summary>
        internal RectTransform ToRect()
        {
            RectTransform rt = this as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.owner = owner;
            rt.localPos = localPos; rt.localRot = localRot; rt.localScl = localScl;
            rt.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = rt;
            foreach (Transform c in children) { c.parentTransform = rt; rt.children.Add(c); }
            owner.components[owner.components.IndexOf(this)] = rt;
            owner.transformComponent = rt;
            destroyed = true;
            return rt;
        }
    }
}
