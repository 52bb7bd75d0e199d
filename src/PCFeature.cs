/*
 * Keeps its game object only in Linux, Windows and macOS players and the macOS editor; on every
 * other platform it destroys the object at Awake.
 */
using UnityEngine;

namespace FarmFrenzy {
    public class PCFeature : MonoBehaviour {
        private void Awake() {
            if (Application.platform == RuntimePlatform.LinuxPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor) {
                return;
            }

            Destroy(gameObject);
        }
    }
}
