// Stand-in for UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult) and
// RectTransformUtility: which UI objects lie under a screen point. UI elements are placed in screen
// pixels: a RectTransform's world position is its pivot point, its size sizeDelta times its scale.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            ScreenBounds(rect, out float x, out float y, out float w, out float h);
            return screenPoint.x >= x && screenPoint.x < x + w && screenPoint.y >= y && screenPoint.y < y + h;
        }

        /// <summary>
        /// The camera is ignored, and the rect is read in screen pixels as it stands. Unity uses
        /// the camera to project the point for camera-space and world-space canvases.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return RectangleContainsScreenPoint(rect, screenPoint);
        }

        // Lower-left corner and size in screen pixels.
        internal static void ScreenBounds(RectTransform rect, out float x, out float y, out float w, out float h)
        {
            Vector3 s = rect.lossyScale;
            w = Math.Abs(rect.sizeDelta.x * s.x);
            h = Math.Abs(rect.sizeDelta.y * s.y);
            Vector3 p = rect.position;
            x = p.x - rect.pivot.x * w;
            y = p.y - rect.pivot.y * h;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        /// <summary>
        /// The event system passed in is not kept here, whereas Unity's BaseEventData stores it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public partial class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public Vector2 screenPosition;
        public int index;
    }

    public partial class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        [field: SerializeField] public int pixelDragThreshold { get; set; } = 10;

        // The enabled EventSystem of the scene.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null || !s_Current.IsActive())
                {
                    s_Current = null;
                    foreach (Object o in FindObjectsOfType(typeof(EventSystem)))
                        if (o is EventSystem e && e.IsActive()) { s_Current = e; break; }
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        // Graphics that take raycasts and whose rect holds the position, topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(List<int> path, GameObject go)>();
            var roots = new List<Transform>();
            // Every active Graphic in the scene is tested directly, and the order comes only from
            // its place in the hierarchy. Unity asks each raycaster and also weighs canvas sorting
            // and CanvasGroup blocksRaycasts.
            foreach (Object o in FindObjectsOfType(typeof(Graphic)))
            {
                var g = o as Graphic;
                RectTransform rt = g == null ? null : RectOf(g);
                if (rt == null || !g.raycastTarget || !g.IsActive() || !RectTransformUtility.RectangleContainsScreenPoint(rt, eventData.position))
                    continue;
                hits.Add((HierarchyPath(rt, roots), g.gameObject));
            }
            hits.Sort((a, b) => Compare(b.path, a.path));
            foreach (var hit in hits)
                raycastResults.Add(new RaycastResult { gameObject = hit.go, screenPosition = eventData.position, index = raycastResults.Count });
        }

        // Sibling indices from the root down; roots ordered as first met.
        static List<int> HierarchyPath(Transform t, List<Transform> roots)
        {
            var path = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                Transform p = t.parent;
                int i = 0;
                while (i < p.childCount && !ReferenceEquals(p.GetChild(i), t))
                    i++;
                path.Insert(0, i);
            }
            int r = roots.FindIndex(x => ReferenceEquals(x, t));
            if (r < 0) { r = roots.Count; roots.Add(t); }
            path.Insert(0, r);
            return path;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
