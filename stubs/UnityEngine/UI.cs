// A stand-in for the Unity engine's events, Unity UI and TextMeshPro: what the UI holds, not how it draws.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Material material = new Material();
        /// <summary>
        /// Returns the material unchanged; Unity's version passes it through the object's
        /// IMaterialModifier components, such as a Mask.
        /// </summary>
        public virtual Material materialForRendering => material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field: setting it neither clamps the value nor invokes onValueChanged, as
        /// Unity's value property does.
        /// </summary>
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }

    /// <summary>
    /// Scrolling moves nothing here: the stand-in draws no content.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public void OnScroll(PointerEventData data) { }
        public void OnInitializePotentialDrag(PointerEventData eventData) { }
        public void OnBeginDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, Scroll, InitializePotentialDrag }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerDrag;
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        public EventSystem() => current = this;
        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
