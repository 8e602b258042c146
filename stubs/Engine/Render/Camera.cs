// Stand-in for Unity's Camera: an orthographic software renderer of the scene's sprites and meshes into
// its targetTexture or the screen buffer; plus the host's screenshot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        static RenderTexture screen;
        float? fixedAspect;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.471f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float depth { get; set; }
        public float aspect { get { return fixedAspect ?? (float)pixelWidth / pixelHeight; } set { fixedAspect = value; } }
        public int pixelWidth { get { return Target.w; } }
        public int pixelHeight { get { return Target.h; } }

        // What a camera without targetTexture draws into, Screen-sized.
        internal static RenderTexture ScreenBuffer
        {
            get
            {
                if ((object)screen == null || screen.w != Screen.width || screen.h != Screen.height)
                    screen = new RenderTexture(Screen.width, Screen.height, 24);
                return screen;
            }
        }

        RenderTexture Target { get { return targetTexture != null ? targetTexture : ScreenBuffer; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    // When no enabled camera is tagged MainCamera, this falls back to the first
                    // enabled, active camera found; Unity returns null in that case.
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // World -> target pixel (origin bottom-left, 2*orthographicSize world units = target height).
        Affine View
        {
            get
            {
                RenderTexture t = Target;
                // The orthographic flag is never read, so every camera projects orthographically
                // here, even where Unity would draw a perspective view. With a 200-pixel-high
                // target and orthographicSize 5, ky = 200 / 10 = 20 pixels per world unit.
                double ky = t.h / (2.0 * orthographicSize), kx = t.w / (2.0 * orthographicSize * aspect);
                // Only the camera's position goes into the view; its rotation and scale are
                // ignored, unlike Unity, where they turn and scale the view.
                Vector3 p = transform.position;
                return new Affine(kx, 0, 0, ky, t.w / 2.0 - kx * p.x, t.h / 2.0 - ky * p.y);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 w = View.Inverse().Map(position.x, position.y);
            return new Vector3(w.x, w.y, position.z + transform.position.z);
        }

        public void Render()
        {
            RenderTexture t = Target;
            var r = new Raster(t.px, t.w, t.h);
            // No skybox is drawn: Skybox clears to backgroundColor just as SolidColor does. Depth
            // and Nothing leave the pixels alone, and since there is no depth buffer at all,
            // neither clears anything.
            if (clearFlags == CameraClearFlags.Skybox || clearFlags == CameraClearFlags.SolidColor)
            {
                Color32 bg = backgroundColor;
                for (int i = 0; i < t.px.Length; i++) t.px[i] = bg;
            }
            var list = new List<Renderer>();
            foreach (Renderer x in Object.FindObjectsOfType<Renderer>())
                if (x.enabled && x.gameObject.activeInHierarchy && (cullingMask & (1 << x.gameObject.layer)) != 0) list.Add(x);
            // The draw order comes only from the sorting layer, then sortingOrder, then creation
            // order; distance from the camera along z, which Unity also weighs, plays no part, and
            // nothing is depth-tested.
            Affine view = View;
            // OrderBy is stable: equal keys keep creation order.
            foreach (Renderer x in list.OrderBy(x => SortingLayer.GetLayerValueFromName(x.sortingLayerName)).ThenBy(x => x.sortingOrder))
                x.Draw(r, view);
        }
    }

    public static partial class EngineHost
    {
        // Renders Camera.main and the other enabled cameras without targetTexture (by depth) at Screen
        // size and writes the picture as PNG. Only the world is drawn, not UI overlays.
        public static void Screenshot(string file)
        {
            RenderTexture s = Camera.ScreenBuffer;
            for (int i = 0; i < s.px.Length; i++) s.px[i] = new Color32(0, 0, 0, 255);
            Camera main = Camera.main;
            var cams = Object.FindObjectsOfType<Camera>()
                .Where(c => c == main || (c.enabled && c.gameObject.activeInHierarchy && c.targetTexture == null))
                .OrderBy(c => c.depth);
            foreach (Camera c in cams)
            {
                RenderTexture keep = c.targetTexture;
                c.targetTexture = null;
                c.Render();
                c.targetTexture = keep;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(file, Texture2D.Encode(s.px, s.w, s.h, true, false, 0));
        }
    }

    // 2D affine map: (x, y) -> (a x + b y + tx, c x + d y + ty).
    internal struct Affine
    {
        public double a, b, c, d, tx, ty;
        public Affine(double a, double b, double c, double d, double tx, double ty)
        {
            this.a = a; this.b = b; this.c = c; this.d = d; this.tx = tx; this.ty = ty;
        }

        // A transform's local -> world map (in the xy plane), from where it puts the local origin and axes.
        public static Affine Of(Transform t)
        {
            Vector3 o = t.TransformPoint(0, 0, 0), x = t.TransformPoint(1, 0, 0), y = t.TransformPoint(0, 1, 0);
            return new Affine((double)x.x - o.x, (double)y.x - o.x, (double)x.y - o.y, (double)y.y - o.y, o.x, o.y);
        }

        public static Affine operator *(Affine m, Affine n)
        {
            return new Affine(m.a * n.a + m.b * n.c, m.a * n.b + m.b * n.d, m.c * n.a + m.d * n.c, m.c * n.b + m.d * n.d,
                              m.a * n.tx + m.b * n.ty + m.tx, m.c * n.tx + m.d * n.ty + m.ty);
        }

        public double Det { get { return a * d - b * c; } }

        public Affine Inverse()
        {
            double k = 1 / Det;
            var i = new Affine(d * k, -b * k, -c * k, a * k, 0, 0);
            i.tx = -(i.a * tx + i.b * ty); i.ty = -(i.c * tx + i.d * ty);
            return i;
        }

        public Vector2 Map(double x, double y) { return new Vector2((float)(a * x + b * y + tx), (float)(c * x + d * y + ty)); }
    }

    // Draws into a Color32 buffer (row 0 at the bottom) with alpha blending; samples at pixel centres.
    internal class Raster
    {
        readonly Color32[] buf;
        readonly int W, H;
        public Raster(Color32[] buf, int w, int h) { this.buf = buf; W = w; H = h; }

        void Box(double x0, double x1, double y0, double y1, out int i0, out int i1, out int j0, out int j1)
        {
            i0 = Math.Max(0, (int)Math.Floor(x0)); i1 = Math.Min(W - 1, (int)Math.Ceiling(x1));
            j0 = Math.Max(0, (int)Math.Floor(y0)); j1 = Math.Min(H - 1, (int)Math.Ceiling(y1));
        }

        void Blend(int k, int r, int g, int b, int a)
        {
            if (a <= 0) return;
            if (a >= 255) { buf[k] = new Color32((byte)r, (byte)g, (byte)b, 255); return; }
            Color32 o = buf[k];
            int ia = 255 - a;
            buf[k] = new Color32((byte)((r * a + o.r * ia + 127) / 255), (byte)((g * a + o.g * ia + 127) / 255),
                                 (byte)((b * a + o.b * ia + 127) / 255), (byte)(a + (o.a * ia + 127) / 255));
        }

        // m maps texel coordinates (texture pixels, bottom-left origin) to target pixels; nearest sampling of rc.
        public void DrawImage(Texture2D tex, Rect rc, Affine m, Color tint)
        {
            if (Math.Abs(m.Det) < 1e-12) return;
            Rect u0 = tex.Used;
            double rx0 = Math.Max(rc.xMin, u0.xMin), rx1 = Math.Min(rc.xMax, u0.xMax), ry0 = Math.Max(rc.yMin, u0.yMin), ry1 = Math.Min(rc.yMax, u0.yMax);
            if (rx0 >= rx1 || ry0 >= ry1) return;
            double x0 = double.MaxValue, x1 = double.MinValue, y0 = double.MaxValue, y1 = double.MinValue;
            for (int q = 0; q < 4; q++)
            {
                Vector2 p = m.Map(q % 2 == 0 ? rx0 : rx1, q < 2 ? ry0 : ry1);
                x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x); y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
            }
            int i0, i1, j0, j1;
            Box(x0, x1, y0, y1, out i0, out i1, out j0, out j1);
            Affine inv = m.Inverse();
            Color32 t = tint;
            bool white = t.r == 255 && t.g == 255 && t.b == 255 && t.a == 255;
            Color32[] src = tex.px;
            int tw = tex.w, n = i1 - i0;
            for (int j = j0; j <= j1; j++)
            {
                double u = inv.a * (i0 + 0.5) + inv.b * (j + 0.5) + inv.tx, v = inv.c * (i0 + 0.5) + inv.d * (j + 0.5) + inv.ty;
                int lo = 0, hi = n;
                if (!Span(u, inv.a, rx0, rx1, n, ref lo, ref hi) || !Span(v, inv.c, ry0, ry1, n, ref lo, ref hi)) continue;
                u += inv.a * lo; v += inv.c * lo;
                for (int i = i0 + lo, k = j * W + i; i <= i0 + hi; i++, k++, u += inv.a, v += inv.c)
                {
                    if (u < rx0 || u >= rx1 || v < ry0 || v >= ry1) continue;
                    Color32 s = src[(int)v * tw + (int)u];
                    if (s.a == 0) continue;
                    if (white) { if (s.a == 255) buf[k] = s; else Blend(k, s.r, s.g, s.b, s.a); }
                    else Blend(k, s.r * t.r / 255, s.g * t.g / 255, s.b * t.b / 255, s.a * t.a / 255);
                }
            }
        }

        // Narrows [lo, hi] to the steps t where lo0 <= s + step*t < hi0 (give or take one).
        static bool Span(double s, double step, double lo0, double hi0, int n, ref int lo, ref int hi)
        {
            if (step == 0) return s >= lo0 && s < hi0;
            double t1 = (lo0 - s) / step, t2 = (hi0 - s) / step;
            lo = Math.Max(lo, (int)Math.Floor(Math.Max(-1, Math.Min(t1, t2))));
            hi = Math.Min(hi, (int)Math.Ceiling(Math.Min(n + 1, Math.Max(t1, t2))));
            return lo <= hi;
        }

        // m maps mesh (local) coordinates to target pixels; vertex colours interpolated, white without colours.
        public void DrawMesh(Mesh mesh, Affine m)
        {
            Vector3[] v = mesh.V;
            int[] tr = mesh.T;
            Color32[] col = mesh.cols;
            var X = new double[v.Length];
            var Y = new double[v.Length];
            for (int i = 0; i < v.Length; i++)
            {
                X[i] = m.a * v[i].x + m.b * v[i].y + m.tx;
                Y[i] = m.c * v[i].x + m.d * v[i].y + m.ty;
            }
            Color32 white = new Color32(255, 255, 255, 255);
            for (int k = 0; k + 2 < tr.Length; k += 3)
            {
                int p0 = tr[k], p1 = tr[k + 1], p2 = tr[k + 2];
                if (p0 >= v.Length || p1 >= v.Length || p2 >= v.Length) continue;
                bool hc = col.Length == v.Length;
                Triangle(X[p0], Y[p0], X[p1], Y[p1], X[p2], Y[p2], hc ? col[p0] : white, hc ? col[p1] : white, hc ? col[p2] : white);
            }
        }

        static bool Owns(double dx, double dy) { return dy < 0 || (dy == 0 && dx > 0); }
        static int Pack(Color32 c) { return c.r | c.g << 8 | c.b << 16 | c.a << 24; }

        void Triangle(double x0, double y0, double x1, double y1, double x2, double y2, Color32 c0, Color32 c1, Color32 c2)
        {
            double area = (x1 - x0) * (y2 - y0) - (y1 - y0) * (x2 - x0);
            if (area == 0 || double.IsNaN(area)) return;
            if (area < 0)
            {
                double tx = x1, ty = y1; x1 = x2; y1 = y2; x2 = tx; y2 = ty;
                Color32 tc = c1; c1 = c2; c2 = tc;
                area = -area;
            }
            int i0, i1, j0, j1;
            Box(Math.Min(x0, Math.Min(x1, x2)), Math.Max(x0, Math.Max(x1, x2)), Math.Min(y0, Math.Min(y1, y2)), Math.Max(y0, Math.Max(y1, y2)),
                out i0, out i1, out j0, out j1);
            // Edge k is opposite vertex k; a pixel centre on an edge belongs to one triangle of the two sharing it.
            bool o0 = Owns(x2 - x1, y2 - y1), o1 = Owns(x0 - x2, y0 - y2), o2 = Owns(x1 - x0, y1 - y0);
            bool flat = Pack(c0) == Pack(c1) && Pack(c1) == Pack(c2);
            for (int j = j0; j <= j1; j++)
            {
                double py = j + 0.5;
                for (int i = i0; i <= i1; i++)
                {
                    double px = i + 0.5;
                    double w0 = (x2 - x1) * (py - y1) - (y2 - y1) * (px - x1);
                    double w1 = (x0 - x2) * (py - y2) - (y0 - y2) * (px - x2);
                    double w2 = (x1 - x0) * (py - y0) - (y1 - y0) * (px - x0);
                    if (w0 < 0 || w1 < 0 || w2 < 0 || (w0 == 0 && !o0) || (w1 == 0 && !o1) || (w2 == 0 && !o2)) continue;
                    if (flat) { Blend(j * W + i, c0.r, c0.g, c0.b, c0.a); continue; }
                    w0 /= area; w1 /= area; w2 /= area;
                    Blend(j * W + i, (int)(c0.r * w0 + c1.r * w1 + c2.r * w2 + 0.5), (int)(c0.g * w0 + c1.g * w1 + c2.g * w2 + 0.5),
                          (int)(c0.b * w0 + c1.b * w1 + c2.b * w2 + 0.5), (int)(c0.a * w0 + c1.a * w1 + c2.a * w2 + 0.5));
                }
            }
        }
    }
}
