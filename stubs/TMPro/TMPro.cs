// Stand-in for TextMeshPro (namespace TMPro): text components and the input field, keeping their text (Unity cannot be had here).
// Setting TMP_InputField.text fires onValueChanged, as in TextMeshPro.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";

        public string text
        {
            get => _text;
            set => _text = value ?? "";
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (_text == value) return;
                _text = value;
                _onValueChanged.Invoke(value);
            }
        }
    }
}
