/*
 * Removes its own game object as soon as it wakes.
 */
using UnityEngine;

namespace FarmFrenzy {
    public class CollectorFeature : MonoBehaviour {
        private void Awake() {
            Destroy(gameObject);
        }
    }
}
