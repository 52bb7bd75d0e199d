/*
 * Sets the camera's field of view and every canvas scaler's width/height match from the screen
 * aspect ratio, once at Awake and again whenever UpdateRatio is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy {
    public class CameraRatio : MonoBehaviour {
        private Camera _camera;

        private void Awake() {
            _camera = GetComponent<Camera>();
            UpdateRatio();
        }

        public void UpdateRatio() {
            var ratio = (float) Screen.width / Screen.height;
            // At or below 1.4 the wider 42-degree view and width matching apply: 1280x1024 gives
            // 1.25, while 1920x1080 gives about 1.78 and gets 35 degrees with height matching.
            if (ratio <= 1.4f) {
                _camera.fieldOfView = 42;
            }
            else {
                _camera.fieldOfView = 35;
            }

            var scalers = FindObjectsOfType<CanvasScaler>();
            foreach (var canvasScaler in scalers) {
                if (ratio<=1.4f) {
                    canvasScaler.matchWidthOrHeight = 0f;
                }
                else {
                    canvasScaler.matchWidthOrHeight = 1f;
                }
            }
        }
    }
}
