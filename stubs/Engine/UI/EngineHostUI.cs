// Stand-in for a user's finger on the Unity UI: the host presses buttons and toggles and sets sliders.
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
    }
}
