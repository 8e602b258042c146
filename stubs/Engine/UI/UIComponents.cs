// Stand-in for UnityEngine.UI: the graphics (Image, Text), the controls (Button, Toggle, ToggleGroup,
// Slider, ScrollRect) and LayoutElement, with the values and events the app's code and scene use.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return RectOf(this); } }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public partial class Text : MaskableGraphic
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Font font { get; set; }
    }

    public partial class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        /// <summary>
        /// Only the interactable flag counts here. Unity also requires every enclosing CanvasGroup
        /// to allow interaction.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }
    }

    public partial class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [field: SerializeField] public ToggleGroup group { get; set; }
        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // Setting a different value fires onValueChanged; a group may keep it on or switch the others off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (group != null && group.IsActive() && IsActive()
                    && (m_IsOn || !group.AnyTogglesOn() && !group.allowSwitchOff))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public partial class ToggleGroup : UIBehaviour
    {
        [field: SerializeField] public bool allowSwitchOff { get; set; }

        // Members: the active toggles whose group is this one.
        List<Toggle> Members()
        {
            // The scene is scanned on each call, and only active toggles are taken. Unity keeps a
            // list of the toggles that register with the group.
            var list = new List<Toggle>();
            foreach (Object o in FindObjectsOfType(typeof(Toggle)))
                if (o is Toggle t && t.group == this && t.IsActive())
                    list.Add(t);
            return list;
        }

        public bool AnyTogglesOn() { return Members().Exists(t => t.isOn); }

        public void NotifyToggleOn(Toggle toggle)
        {
            // Nothing checks that toggle belongs to this group, whereas Unity throws an
            // ArgumentException when it does not.
            foreach (Toggle t in Members())
                if (t != toggle)
                    t.isOn = false;
        }
    }

    public partial class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
                v = Mathf.Round(v);
            if (v == m_Value)
                return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    // The scroll position lives in the content's place inside this object's rect, when the content
    // is larger than the rect; otherwise the last position set is kept.
    public partial class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [field: SerializeField] public RectTransform content { get; set; }
        [field: SerializeField] public float decelerationRate { get; set; } = 0.135f;
        [field: SerializeField] public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        [SerializeField] float m_X, m_Y;
        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(Get(0), Get(1)); }
            set { Vector2 old = normalizedPosition; SetAxis(0, value.x); SetAxis(1, value.y); Changed(old); }
        }
        public float horizontalNormalizedPosition
        {
            get { return Get(0); }
            set { Vector2 old = normalizedPosition; SetAxis(0, value); Changed(old); }
        }
        public float verticalNormalizedPosition
        {
            get { return Get(1); }
            set { Vector2 old = normalizedPosition; SetAxis(1, value); Changed(old); }
        }

        // Content start and the length hidden beyond the view, along an axis; false when not scrollable.
        bool Span(int axis, out float view0, out float content0, out float hidden)
        {
            view0 = content0 = hidden = 0f;
            RectTransform view = RectOf(this);
            if (content == null || view == null)
                return false;
            float x, y, w, h, cx, cy, cw, ch;
            RectTransformUtility.ScreenBounds(view, out x, out y, out w, out h);
            RectTransformUtility.ScreenBounds(content, out cx, out cy, out cw, out ch);
            view0 = axis == 0 ? x : y;
            content0 = axis == 0 ? cx : cy;
            hidden = axis == 0 ? cw - w : ch - h;
            return hidden > 0f;
        }

        float Get(int axis)
        {
            if (Span(axis, out float v0, out float c0, out float hidden))
                return (v0 - c0) / hidden;
            // When the content fits in the view, this returns the last value set. Unity instead
            // answers 0 or 1, by whether the view's start lies past the content's start.
            return axis == 0 ? m_X : m_Y;
        }

        void SetAxis(int axis, float value)
        {
            value = Mathf.Clamp01(value);
            if (axis == 0) m_X = value; else m_Y = value;
            if (Span(axis, out float v0, out float c0, out float hidden))
            {
                float d = v0 - value * hidden - c0;
                content.position += axis == 0 ? new Vector3(d, 0f, 0f) : new Vector3(0f, d, 0f);
            }
        }

        void Changed(Vector2 old)
        {
            Vector2 now = normalizedPosition;
            if (now.x != old.x || now.y != old.y)
                onValueChanged.Invoke(now);
        }

        // Inertia: the velocity (content pixels per second) moves the content and decays.
        void Update()
        {
            // The inertia runs in Update with no inertia flag, elasticity or drag check. Unity's
            // ScrollRect works its inertia in LateUpdate and does make those checks.
            if (velocity.x == 0f && velocity.y == 0f)
                return;
            float dt = Time.deltaTime;
            Vector2 old = normalizedPosition, v = velocity;
            for (int axis = 0; axis < 2; axis++)
            {
                float s = (axis == 0 ? v.x : v.y) * Mathf.Pow(decelerationRate, dt);
                if (Mathf.Abs(s) < 1f)
                    s = 0f;
                if (s != 0f && Span(axis, out float v0, out float c0, out float hidden))
                {
                    float n = (v0 - c0) / hidden - s * dt / hidden;
                    if (n <= 0f || n >= 1f)
                        s = 0f;
                    SetAxis(axis, n);
                }
                if (axis == 0) v.x = s; else v.y = s;
            }
            velocity = v;
            Changed(old);
        }
    }

    public partial class LayoutElement : UIBehaviour
    {
        [field: SerializeField] public float minWidth { get; set; } = -1f;
        [field: SerializeField] public float minHeight { get; set; } = -1f;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }

        internal static RectTransform RectOf(Component c)
        {
            return c.transform as RectTransform ?? c.GetComponent<RectTransform>();
        }
    }
}
