// Stand-in for a user's finger on the Unity UI: the host presses buttons and toggles and sets sliders,
// and passes a finger coming down to the UI under it, as the EventSystem's input module does.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // A click on an active, enabled, interactable Button, else Toggle (which flips, unless its
        // group keeps it on). False when the object has nothing pressable.
        public static bool Press(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null && button.IsActive() && button.IsInteractable())
            {
                button.onClick.Invoke();
                return true;
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.IsActive() && toggle.IsInteractable())
            {
                toggle.isOn = !toggle.isOn;
                return true;
            }
            return false;
        }

        // Drags an active, enabled, interactable Slider to value (clamped); false when there is none.
        public static bool SetSlider(GameObject go, float value)
        {
            Slider slider = go.GetComponent<Slider>();
            if (slider == null || !slider.IsActive() || !slider.IsInteractable())
                return false;
            slider.value = value;
            return true;
        }

        // A finger coming down at p: the topmost UI object hit, or its nearest parent that has any, gets
        // OnPointerDown on its enabled pointer-down handlers. False when none does.
        public static bool PointerDown(Vector2 p)
        {
            EventSystem es = EventSystem.current;
            if (es == null)
                return false;
            var data = new PointerEventData(es) { position = p };
            var hits = new List<RaycastResult>();
            es.RaycastAll(data, hits);
            for (Transform t = hits.Count > 0 ? hits[0].gameObject.transform : null; t != null; t = t.parent)
            {
                var handlers = new List<IPointerDownHandler>();
                foreach (IPointerDownHandler h in t.GetComponents<IPointerDownHandler>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled)
                        handlers.Add(h);
                foreach (IPointerDownHandler h in handlers)
                    h.OnPointerDown(data);
                if (handlers.Count > 0)
                    return true;
            }
            return false;
        }
    }
}
