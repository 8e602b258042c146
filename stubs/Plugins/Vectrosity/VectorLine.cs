// Stand-in for the Vectrosity line plug-in (VectorLine and its enums): each line is a root GameObject
// with RectTransform, MeshFilter and MeshRenderer; Draw3D builds its mesh from the points, in the
// object's local space, as quads of lineWidth per segment plus filled joins, in the line's colour.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vectrosity
{
    public enum LineType { Continuous }
    public enum Joins { Fill, Weld }
    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        static readonly Dictionary<string, EndCap> caps = new Dictionary<string, EndCap>();

        readonly GameObject go;
        readonly Mesh mesh;
        List<Vector3> points;
        string cap;

        public float lineWidth;
        public float textureScale;
        Color lineColor = Color.white;
        public int drawEnd;

        // Pads the shared list with zeros up to its capacity (callers index into lists made with one).
        public VectorLine(string name, List<Vector3> points, float width, LineType lineType, Joins joins)
        {
            while (points.Count < points.Capacity) points.Add(Vector3.zero);
            this.points = points;
            lineWidth = width;
            drawEnd = points.Count - 1;
            go = new GameObject(name);
            go.AddComponent<RectTransform>();
            mesh = new Mesh();
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<MeshRenderer>();
        }

        public List<Vector3> points3
        {
            get { return points; }
            set { points = value; }
        }

        public string endCap
        {
            get { return cap; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !caps.ContainsKey(value))
                    Debug.LogError("VectorLine: end cap \"" + value + "\" is not set up");
                cap = value;
            }
        }

        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures)
        {
            caps[name] = capType;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            Object.Destroy(line.go);
            line = null;
        }

        // As in Vectrosity, a new colour also recolours what is drawn.
        public Color color { get { return lineColor; } set { SetColor(value); } }
        public void SetColor(Color c) { lineColor = c; Recolour(); }
        void Recolour()
        {
            var colors = new Color[mesh.vertexCount];
            for (int i = 0; i < colors.Length; i++) colors[i] = lineColor;
            mesh.colors = colors;
        }
        public void SetWidth(float width) { lineWidth = width; }

        // All points on the ellipse, starting at the top and going clockwise; the last point closes it.
        public void MakeEllipse(Vector3 origin, float xRadius, float yRadius)
        {
            int segments = points.Count - 1;
            if (segments < 1) { Debug.LogError("VectorLine.MakeEllipse: the line needs at least 2 points"); return; }
            for (int i = 0; i < segments; i++)
            {
                double a = 2 * Math.PI * i / segments;
                points[i] = new Vector3(origin.x + (float)Math.Sin(a) * xRadius, origin.y + (float)Math.Cos(a) * yRadius, origin.z);
            }
            points[segments] = points[0];
        }

        // Writes segments+1 points of a Catmull-Rom curve through knots, from index on.
        public void MakeSpline(Vector3[] knots, int segments, int index, bool loop)
        {
            int n = knots.Length;
            if (n < 2 || segments < 1 || index < 0 || index + segments >= points.Count)
            {
                Debug.LogError("VectorLine.MakeSpline: not enough points in the line for " + segments + " segments at " + index);
                return;
            }
            int sections = loop ? n : n - 1;
            for (int i = 0; i <= segments; i++)
            {
                float t = (float)i / segments * sections;
                int s = Math.Min((int)t, sections - 1);
                t -= s;
                Vector3 p0 = Knot(knots, s - 1, loop), p1 = Knot(knots, s, loop), p2 = Knot(knots, s + 1, loop), p3 = Knot(knots, s + 2, loop);
                float t2 = t * t, t3 = t2 * t;
                points[index + i] = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            }
        }

        static Vector3 Knot(Vector3[] k, int i, bool loop)
        {
            int n = k.Length;
            return loop ? k[(i % n + n) % n] : k[Math.Max(0, Math.Min(n - 1, i))];
        }

        public void Draw3D()
        {
            var verts = new List<Vector3>();
            var tris = new List<int>();
            float hw = lineWidth / 2f;
            int end = Math.Min(drawEnd, points.Count - 1);
            Vector3 prev = Vector3.zero, first = Vector3.zero;
            int drawn = 0;
            for (int i = 0; i + 1 <= end; i++)
            {
                Vector3 a = points[i], b = points[i + 1];
                float dx = b.x - a.x, dy = b.y - a.y, len = (float)Math.Sqrt(dx * dx + dy * dy);
                if (len == 0f) continue;
                var n = new Vector3(-dy / len * hw, dx / len * hw, 0f);
                if (drawn > 0) Join(verts, tris, a, prev, n);
                Quad(verts, tris, a + n, b + n, b - n, a - n);
                if (drawn++ == 0) first = n;
                prev = n;
            }
            // a closed line joins its end to its start
            if (drawn > 1 && points[0] == points[end])
                Join(verts, tris, points[end], prev, first);

            mesh.Clear();
            mesh.vertices = verts.ToArray();
            Recolour();
            mesh.triangles = tris.ToArray();
        }

        static void Quad(List<Vector3> v, List<int> t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            int i = v.Count;
            v.Add(a); v.Add(b); v.Add(c); v.Add(d);
            t.AddRange(new[] { i, i + 1, i + 2, i, i + 2, i + 3 });
        }

        // Fills the wedge between two segments meeting at p, whichever way the line turns.
        static void Join(List<Vector3> v, List<int> t, Vector3 p, Vector3 n1, Vector3 n2)
        {
            int i = v.Count;
            v.Add(p); v.Add(p + n1); v.Add(p + n2); v.Add(p - n1); v.Add(p - n2);
            t.AddRange(new[] { i, i + 1, i + 2, i, i + 3, i + 4 });
        }
    }
}
