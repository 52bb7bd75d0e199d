/*
 * Window that shows a localized question and stores a confirm and a reject callback. Ok or Cancel
 * hides the window and runs the matching callback when the hide finishes. Subclasses reach the
 * label and the localization provider through protected properties.
 */
using System;
using FarmFrenzy.Common;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.UI {
    public class ConfirmationWindow : GameWindow {
        [Inject] private LocalizationProvider _localizationProvider;
        
        [SerializeField] private TextMeshProUGUI _questionLabel;

        private Action _confirmationCallback;
        private Action _rejectCallback;

        protected TextMeshProUGUI QuestionLabel => _questionLabel;

        protected LocalizationProvider LocalizationProvider => _localizationProvider;

        public virtual void ShowConfirmation(string question, Action confirmationCallback, Action rejectCallback) {
            if (!string.IsNullOrEmpty(question) && _questionLabel != null) {
                // The question is a localization key, and literal backslash-n sequences in the
                // translation become real line breaks; an empty question or a missing label keeps
                // the previous text.
                _questionLabel.text = _localizationProvider.GetString(question);
                _questionLabel.text = _questionLabel.text.Replace("\\n", "\n");
            }

            _confirmationCallback = confirmationCallback;
            _rejectCallback = rejectCallback;
            Show();
        }

        public virtual void Ok() {
            Hide(false, _confirmationCallback);
        }

        public virtual void Cancel() {
            Hide(false, _rejectCallback);
        }
    }
}
