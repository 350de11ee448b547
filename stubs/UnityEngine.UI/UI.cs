// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): values, listeners, raycasts, navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>A copy whose listeners aimed at objects of a copied hierarchy aim at their copies.</summary>
        internal UnityEventBase CopyRemapped(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in listeners)
            {
                object target = d.Target != null && map.TryGetValue(d.Target, out object t) ? t : d.Target;
                copy.listeners.Add(target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToList()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> a in listeners.ToList()) a(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;
        public GameObject firstSelectedGameObject;
        private GameObject selected;

        public static EventSystem current
        {
            get { return currentSystem ? currentSystem : (currentSystem = FindObjectOfType<EventSystem>()); }
            set { currentSystem = value; }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject go) { selected = go; }

        public void SetSelectedGameObject(GameObject go, BaseEventData data) { selected = go; }

        private void OnEnable() { if (!currentSystem) currentSystem = this; }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point relative to the rect's own position, through the canvas camera (none on an overlay
        /// canvas: world units are pixels).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            return true;
        }

        internal static bool Contains(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] private float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public Type type;

        public enum Type { Simple, Sliced, Tiled, Filled }

        public void SetNativeSize() { }
    }

    public struct Navigation
    {
        public Selectable selectOnDown;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Navigation navigation;

        /// <summary>The explicit down neighbour, else the nearest active selectable below this one.</summary>
        public Selectable FindSelectableOnDown()
        {
            if (navigation.selectOnDown) return navigation.selectOnDown;
            Vector3 p = transform.position;
            return FindObjectsOfType<Selectable>().Where(s => s != this && s.transform.position.y < p.y)
                .OrderBy(s => p.y - s.transform.position.y).ThenBy(s => Mathf.Abs(s.transform.position.x - p.x)).FirstOrDefault();
        }

        public void Select()
        {
            if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool isOnValue;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (value == isOnValue) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }

        [Serializable]
        public class ToggleEvent : Events.UnityEvent<bool> { }
    }

    public class Slider : Selectable
    {
        public float minValue = 0;
        public float maxValue = 1;
        public bool wholeNumbers;
        [SerializeField] private float sliderValue;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }

        [Serializable]
        public class SliderEvent : Events.UnityEvent<float> { }
    }

    public class Dropdown : Selectable
    {
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] private int dropdownValue;
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;

        public int value
        {
            get { return dropdownValue; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == dropdownValue) return;
                dropdownValue = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            dropdownValue = 0;
        }

        public void AddOptions(List<OptionData> newOptions) { options.AddRange(newOptions); RefreshShownValue(); }

        public void AddOptions(List<string> newOptions) { AddOptions(newOptions.Select(s => new OptionData(s)).ToList()); }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > dropdownValue ? options[dropdownValue].text : "";
        }

        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData() { }

            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : Events.UnityEvent<int> { }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public int caretPosition;

        public void OnPointerClick(PointerEventData eventData)
        {
            Select();
            caretPosition = text.Length;
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    /// <summary>Places its active children in a row, each by its width and the spacing, as the layout pass before drawing does.</summary>
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing;

        private void LateUpdate()
        {
            float x = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                child.localPosition = new Vector3(x, child.localPosition.y, child.localPosition.z);
                x += (child is RectTransform rect ? rect.sizeDelta.x : 0) + spacing;
            }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Every active raycast-target graphic under this canvas whose rect holds the pointer, topmost (last drawn) first.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            foreach (Graphic g in GetComponentsInChildren<Graphic>().Reverse())
            {
                if (g.raycastTarget && g.rectTransform != null && RectTransformUtility.Contains(g.rectTransform, eventData.position, cam))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

}
