/*
 * Lets the Escape key press its Button at most once per enabling, and only while the button is
 * interactable and its Image accepts raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.UI {
    public class EscapeButton : MonoBehaviour {
        private Image _image;
        private Button _button;

        private bool _escapeInvoked;

        private void Awake() {
            _button = GetComponent<Button>();
            _image = GetComponent<Image>();
        }

        private void OnEnable() {
            // Re-arms the one-shot, so a reopened panel reacts to Escape again.
            _escapeInvoked = false;
        }

        private void Update() {
            if (!_button.interactable || !_image.raycastTarget || _escapeInvoked)
                return;

            if (Input.GetKeyUp(KeyCode.Escape)) {
                _escapeInvoked = true;
                _button.onClick.Invoke();
            }
        }
    }
}
