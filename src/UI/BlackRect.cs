/*
 * Overlay element that sets the shared IgnoreRenderer flag while shown and applies a UI pause when
 * _changeTimeScale is set. When its hide finishes, it clears the flag and lifts the pause only if
 * _otherRect is absent or not shown, so a second overlay that is still up keeps both.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.UI {
    public class BlackRect : GameUiElement {
        private static bool _ignoreRenderer;

        [SerializeField] private BlackRect _otherRect;

        [SerializeField] private bool _changeTimeScale;

        public static bool IgnoreRenderer {
            get { return _ignoreRenderer; }
            set { _ignoreRenderer = value; }
        }

        public override void Show(bool immediate, Action callback = null) {
            base.Show(immediate, () => {
                _ignoreRenderer = true;
                callback?.Invoke();
            });
            if (_changeTimeScale) {
                TimeScaleManager.UiPause();
            }
            // The flag is set at once rather than only when the show animation ends, so it already
            // holds during the fade-in.
            _ignoreRenderer = true;
        }

        public override void Hide(bool immediate, Action callback = null) {
            base.Hide(immediate, () => {
                if (_otherRect == null || !_otherRect.Shown) {
                    _ignoreRenderer = false;
                    if (_changeTimeScale) {
                        TimeScaleManager.UiUnpause();
                    }
                }
                callback?.Invoke();
            });
        }
    }
}
