// Stand-in for Unity's UI, event and event-system code (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): components that hold what the game sets (texts, sprites, values) and pass a
// pointer event to the handlers on the object tapped, as Unity's event system would. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg) { foreach (var c in calls.ToList()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used;
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public GameObject pointerPress, rawPointerPress, pointerEnter;
        public RaycastResult pointerCurrentRaycast;
    }
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);

        /// <summary>Calls the function on each enabled handler of type T on the object.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.components.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).OfType<T>().ToList();
            foreach (var h in handlers)
                try { functor(h, eventData); }
                catch (Exception e) { Engine.Report(e); }
            return handlers.Count > 0;
        }
        /// <summary>The object itself or the nearest parent that has a handler of type T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.gameObject.components.Any(c => c is T)) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem _current;
        public static EventSystem current
        {
            get
            {
                // Creates an EventSystem on first use, unlike Unity, which gives null when none is
                // in the scene.
                if (_current == null) _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return _current;
            }
            set { _current = value; }
        }
        /// <summary>The objects under the pointer, topmost first: the object the host tapped and its parents.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            for (Transform t = pressed != null ? pressed.transform : null; t != null; t = t.parent)
                raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
        }
        static GameObject pressed;

        /// <summary>A tap on the object as a person gives it: pointer down, up and click, each sent to the
        /// nearest object up the hierarchy that handles it.</summary>
        public static void Tap(GameObject target)
        {
            pressed = target;
            var data = new PointerEventData(current) { pointerPress = target, rawPointerPress = target, pointerEnter = target };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            try
            {
                ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerDownHandler>(target), data, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerUpHandler>(target), data, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerClickHandler>(target), data, ExecuteEvents.pointerClickHandler);
            }
            finally { pressed = null; }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        static readonly Material defaultMaterial = new Material { name = "Default UI Material" };
        Material _material;
        /// <summary>The shared default material unless one is set, as in Unity.</summary>
        public Material material { get { return _material ?? defaultMaterial; } set { _material = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public float fillAmount = 1f;
        public Type type;
        /// <summary>
        /// Copies the sprite's pixel size unscaled and leaves the anchors alone, unlike Unity,
        /// which divides by pixels per unit and sets anchorMax to anchorMin.
        /// </summary>
        public override void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        protected bool Usable { get { return interactable && isActiveAndEnabled; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (Usable) onClick.Invoke(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
    }
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                // Turning a grouped toggle off is always allowed here, unlike Unity, which keeps
                // it on when the group disallows switch-off and no other toggle is on.
                if (value && group != null)
                    foreach (var other in FindObjectsOfType<Toggle>().Where(t => t != this && t.group == group && t.isOn)) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!Usable) return;
            if (_isOn && group != null && !group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        float _value;
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float _size = 0.2f, _value;
        public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
        /// <summary>
        /// Invokes onValueChanged even when the value does not change, unlike Unity, which returns
        /// early on an equal value.
        /// </summary>
        public float value { get { return _value; } set { _value = Mathf.Clamp01(value); onValueChanged.Invoke(_value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        string _text = "";
        public string text
        {
            get { return _text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == _text) return;
                _text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Empty, so nothing is resized, unlike Unity, which sets the rect to its preferred size.
        /// </summary>
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }
    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty, so no layout is recomputed, unlike Unity, which rebuilds the layout under the
        /// root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
