// Stand-in for Unity's uGUI (UnityEngine.UI) (Unity cannot be had here). Nothing is drawn; components keep state and raise their events.
// Host API: Button.Press() clicks a button (onClick runs only when the button is active in the hierarchy, enabled and interactable;
// returns whether it ran); Toggle.isOn / Slider.value set by the host fire onValueChanged as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Setters store values, clamping Image.fillAmount, Slider.value and
    /// ScrollRect.normalizedPosition, and a Toggle turned on switches off the other toggles
    /// registered in its ToggleGroup.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;

        public virtual Color color { get => _color; set => _color = value; }
        public virtual bool raycastTarget { get => _raycastTarget; set => _raycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }

        public void SetNativeSize()
        {
            if (_sprite != null && rectTransform != null) rectTransform.sizeDelta = _sprite.rect.size;
        }
    }

    /// <summary>
    /// Unity's SpriteState holds the highlighted, pressed, selected and disabled sprites, but this
    /// struct holds nothing.
    /// </summary>
    [Serializable]
    public struct SpriteState
    {
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private SpriteState _spriteState;
        [SerializeField] private Graphic _targetGraphic;

        public bool interactable { get => _interactable; set => _interactable = value; }
        public SpriteState spriteState { get => _spriteState; set => _spriteState = value; }
        public Image image { get => _targetGraphic as Image; set => _targetGraphic = value; }

        // What a pointer click needs: active in the hierarchy, enabled and interactable.
        protected bool Clickable => isActiveAndEnabled && _interactable;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }

        public bool Press()
        {
            if (!Clickable) return false;
            _onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        internal void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            _isOn = value;
            // There is no allowSwitchOff check here. Turning off the only toggle that is on always
            // succeeds, unlike Unity's default, and the group is used without checking that it is
            // active and enabled.
            if (value && _group != null && isActiveAndEnabled) _group.NotifyToggleOn(this, notify);
            if (notify) _onValueChanged.Invoke(value);
        }

        private void OnEnable()
        {
            if (_group == null) return;
            _group.RegisterToggle(this);
            if (_isOn) _group.NotifyToggleOn(this);
        }

        private void OnDisable() => _group?.UnregisterToggle(this);
    }

    public class ToggleGroup : MonoBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle)) _toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        public IEnumerable<Toggle> ActiveToggles() => _toggles.FindAll(t => t.isOn);

        /// <summary>
        /// Any toggle is accepted here. Unity throws an ArgumentException when the toggle is not
        /// registered in the group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in _toggles.ToArray())
                if (t != toggle) t.Set(false, sendCallback);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, Mathf.Min(_minValue, _maxValue), Mathf.Max(_minValue, _maxValue));
                if (_value == v) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private Vector2 _normalizedPosition;

        public Vector2 normalizedPosition
        {
            get => _normalizedPosition;
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == _normalizedPosition) return;
                _normalizedPosition = v;
            }
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private float _matchWidthOrHeight;

        public float matchWidthOrHeight { get => _matchWidthOrHeight; set => _matchWidthOrHeight = value; }
    }
}
