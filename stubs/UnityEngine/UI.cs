// Stand-in for the Unity engine's UI, events and event system.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool verticesDirty;
        public void SetVerticesDirty() => verticesDirty = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public override string ToString() => $"Image {color}{(verticesDirty ? " dirty" : "")}";
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only interactable is checked here. Unity's Button also ignores clicks while the
            // component or its object is inactive.
            if (interactable) onClick.Invoke();
        }

        public override string ToString() => interactable ? "Button" : "Button not interactable";

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Max(minValue, Mathf.Min(maxValue, value));
        }

        public override string ToString() => $"Slider {value:0.#} of {minValue:0.#}..{maxValue:0.#}";
    }
}
