// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy with local position,
// rotation and scale giving world values; RectTransform anchors, pivot and size as Unity lays them out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTf;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        protected Transform() { }

        public virtual Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => parentTf != null ? parentTf.TransformPoint(localPosition) : localPosition;
            set { localPosition = parentTf != null ? parentTf.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get => parentTf != null ? parentTf.rotation * lr : lr;
            set { lr = parentTf != null ? Quaternion.Inverse(parentTf.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTf != null ? Vector3.Scale(parentTf.lossyScale, ls) : ls;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + lr * Vector3.Scale(ls, p);
            return parentTf != null ? parentTf.TransformPoint(q) : q;
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(lr) * ((parentTf != null ? parentTf.InverseTransformPoint(p) : p) - localPosition);
            return Div(q, ls);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

        public Transform parent { get => parentTf; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make " + name + " a child of itself or of its own child."); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Attach(p);
            if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? ws : Div(ws, p.lossyScale); }
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
        }
        internal void Attach(Transform p)
        {
            if (parentTf != null) parentTf.children.Remove(this);
            parentTf = p;
            if (p != null) p.children.Add(this);
        }
        public Transform root { get { Transform t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTf) if (t == p) return true; return false; }
        // Direct children by name, or a path "a/b" from this transform; inactive ones too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform f = null;
                if (part == "..") f = t.parentTf;
                else if (part == ".") f = t;
                else foreach (Transform c in t.children) if (c.go.name == part) { f = c; break; }
                if (f == null) return null;
                t = f;
            }
            return t;
        }
        public void SetSiblingIndex(int i)
        {
            if (parentTf == null) return;
            List<Transform> l = parentTf.children; l.Remove(this); l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // AddComponent<RectTransform>() on an object with a plain Transform: the new one takes its place.
        internal Transform ReplaceWith(Transform n)
        {
            n.lr = lr; n.ls = ls;
            n.parentTf = parentTf; n.children = children;
            if (parentTf != null) parentTf.children[parentTf.children.IndexOf(this)] = n;
            foreach (Transform c in children) c.parentTf = n;
            n.go = go; n.seq = seq; n.awoken = awoken;
            go.comps[go.comps.IndexOf(this)] = n; go.tf = n;
            n.localPosition = lp;
            destroyed = true;
            return n;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 ap;
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        // The anchor reference point in the parent's local space; anchoredPosition is the pivot's offset from it.
        Vector2 AnchorRef
        {
            get
            {
                var p = parentTf as RectTransform;
                if (p == null) return Vector2.zero;
                Rect r = p.rect;
                Vector2 a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
            }
        }
        public override Vector3 localPosition
        {
            get { Vector2 r = AnchorRef; return new Vector3(r.x + ap.x, r.y + ap.y, lp.z); }
            set { Vector2 r = AnchorRef; ap = new Vector2(value.x - r.x, value.y - r.y); lp = value; }
        }
        public Vector2 anchoredPosition { get => ap; set => ap = value; }
        public Rect rect
        {
            get
            {
                var p = parentTf as RectTransform;
                Vector2 ps = p != null ? p.rect.size : Vector2.zero;
                Vector2 s = sizeDelta + Vector2.Scale(ps, anchorMax - anchorMin);
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }
        public Vector2 offsetMin
        {
            get => ap - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 o = value - offsetMin; sizeDelta -= o; ap += Vector2.Scale(o, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => ap + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 o = value - offsetMax; sizeDelta += o; ap += Vector2.Scale(o, pivot); }
        }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
