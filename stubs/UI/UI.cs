// Stand-in for UnityEngine.UI (Graphic, Image, Selectable, Button, Slider): only what the game calls.
// A click (OnPointerClick) honours interactable and the active state; setting a slider's value clamps it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI element drawn with a colour.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>A UI control a player can use while it is interactable.</summary>
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A player's click: onClick runs only when the button is active and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        private float current;
        private float max = 1f;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        /// <summary>Clamped to 0..maxValue; a change raises onValueChanged with the new value.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, 0f, max);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}
