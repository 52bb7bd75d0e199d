/*
 * Tracks two separate pause reasons, UI and tutorial, and derives Time.timeScale from both. A UI
 * pause stops time fully, and a tutorial pause alone leaves a tiny nonzero scale. Lifting one
 * pause restores whatever the other still needs, and ChangeScene clears both.
 */
using UnityEngine;

namespace FarmFrenzy {
    public static class TimeScaleManager {
        private static bool _tutorialPause;
        private static bool _uiPause;

        public static bool UIPause => _uiPause;

        public static void ChangeScene() {
            Time.timeScale = 1f;
            _tutorialPause = false;
            _uiPause = false;
        }

        public static void UiPause() {
            Time.timeScale = 0f;
            _uiPause = true;
        }

        public static void UiUnpause() {
            _uiPause = false;
            Time.timeScale = _tutorialPause ? 0.00001f : 1f;
        }

        public static void TutorialPause() {
            if (_uiPause == false) Time.timeScale = 0.00001f;
            _tutorialPause = true;
        }

        public static void TutorialUnpause() {
            _tutorialPause = false;
            Time.timeScale = _uiPause ? 0f : 1f;
        }
    }
}
