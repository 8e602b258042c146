// Stand-in for Unity's 2D renderers: Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh and the
// sorting-layer table (filled by the host: EngineHost.SetSortingLayers). Camera.Render draws them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        static List<string> order = new List<string> { "Default" };
        static Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

        public int id { get; private set; }
        public string name { get { return IDToName(id); } }
        public int value { get { return GetLayerValueFromID(id); } }

        public static SortingLayer[] layers
        {
            get { return order.ConvertAll(n => new SortingLayer { id = ids[n] }).ToArray(); }
        }

        public static int NameToID(string name)
        {
            int i;
            return name != null && order.Contains(name) && ids.TryGetValue(name, out i) ? i : 0;
        }

        public static string IDToName(int id)
        {
            foreach (string n in order) if (ids[n] == id) return n;
            return "<unknown layer>";
        }

        // Relative to Default (0); unknown layers sort as Default.
        public static int GetLayerValueFromID(int id) { return Value(IDToName(id)); }
        public static int GetLayerValueFromName(string name) { return Value(name); }
        static int Value(string name)
        {
            int i = name == null ? -1 : order.IndexOf(name);
            return i < 0 ? 0 : i - order.IndexOf("Default");
        }

        internal static void Set(string[] namesLowestFirst)
        {
            order = new List<string>(namesLowestFirst);
            if (!order.Contains("Default")) order.Insert(0, "Default");
            foreach (string n in order) if (!ids.ContainsKey(n)) ids[n] = ids.Count;
        }
    }

    public static partial class EngineHost
    {
        // The project's sorting layers in drawing order; Default is put first when not named.
        public static void SetSortingLayers(params string[] namesLowestFirst) { SortingLayer.Set(namesLowestFirst); }
    }

    public partial class Renderer : Component
    {
        bool on = true;
        string layerName = "Default";

        public bool enabled { get { return on; } set { on = value; } }
        public string sortingLayerName { get { return layerName; } set { layerName = value ?? "Default"; } }
        public int sortingLayerID { get { return SortingLayer.NameToID(layerName); } set { layerName = SortingLayer.IDToName(value); } }
        public int sortingOrder { get; set; }

        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        // World axis-aligned box of the local bounds.
        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBounds;
                Affine m = Affine.Of(transform);
                Vector3 c = b.center, e = b.size / 2;
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                for (int i = 0; i < 4; i++)
                {
                    Vector2 p = m.Map(c.x + (i % 2 == 0 ? -e.x : e.x), c.y + (i < 2 ? -e.y : e.y));
                    x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x); y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
                }
                float z = transform.position.z + c.z;
                return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, z), new Vector3(x1 - x0, y1 - y0, b.size.z));
            }
        }

        internal virtual void Draw(Raster r, Affine view) { }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds { get { return sprite == null ? base.LocalBounds : sprite.bounds; } }

        internal override void Draw(Raster r, Affine view)
        {
            Sprite s = sprite;
            if (s == null || s.texture == null) return;
            Rect rc = s.rect;
            float u = s.pixelsPerUnit;
            // texel -> sprite local -> world -> target pixel
            Affine texel = new Affine(1 / u, 0, 0, 1 / u, -(rc.x + s.pivot.x) / u, -(rc.y + s.pivot.y) / u);
            // The texture is sampled nearest-texel whatever its filter mode, and the material is
            // not used, so smoothing or shading that Unity would apply is missing here.
            r.DrawImage(s.texture, rc, view * Affine.Of(transform) * texel, color);
        }
    }

    public partial class MeshRenderer : Renderer
    {
        Mesh M { get { MeshFilter f = GetComponent<MeshFilter>(); return f == null ? null : f.sharedMesh; } }

        internal override Bounds LocalBounds { get { Mesh m = M; return m == null ? base.LocalBounds : m.bounds; } }

        internal override void Draw(Raster r, Affine view)
        {
            Mesh m = M;
            // Only vertex colours are drawn, or white when their count differs from the vertex
            // count; the material, the textures and the mesh's uv are not used, unlike Unity.
            if (m != null) r.DrawMesh(m, view * Affine.Of(transform));
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            // This returns the shared mesh itself, creating one if there is none, so edits reach
            // every user of it; Unity instead gives this filter its own copy on first access.
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public partial class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        internal Color32[] cols = new Color32[0];

        public Bounds bounds { get; set; }
        public int vertexCount { get { return verts.Length; } }
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        /// <summary>
        /// Indices are not checked against the vertex count, whereas Unity rejects out-of-range
        /// ones with an error; DrawMesh later skips any triangle that holds such an index.
        /// </summary>
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = value == null ? new int[0] : (int[])value.Clone(); } }
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors
        {
            get { return Array.ConvertAll(cols, c => (Color)c); }
            set { cols = value == null ? new Color32[0] : Array.ConvertAll(value, c => (Color32)c); }
        }
        internal Vector3[] V { get { return verts; } }
        internal int[] T { get { return tris; } }

        public void Clear()
        {
            verts = new Vector3[0]; tris = new int[0]; cols = new Color32[0]; uv = new Vector2[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            float[] m = { float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue };
            foreach (Vector3 v in verts)
            {
                m[0] = Math.Min(m[0], v.x); m[1] = Math.Min(m[1], v.y); m[2] = Math.Min(m[2], v.z);
                m[3] = Math.Max(m[3], v.x); m[4] = Math.Max(m[4], v.y); m[5] = Math.Max(m[5], v.z);
            }
            bounds = new Bounds(new Vector3((m[0] + m[3]) / 2, (m[1] + m[4]) / 2, (m[2] + m[5]) / 2), new Vector3(m[3] - m[0], m[4] - m[1], m[5] - m[2]));
        }
    }
}
