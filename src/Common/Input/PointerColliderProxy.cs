/*
 * Exposes this object's collider, so pointer systems can match raycast hits to the entity that
 * owns it.
 */
using UnityEngine;

namespace FarmFrenzy.Common.Input
{
    public class PointerColliderProxy : MonoBehaviour
    {
        private Collider _collider;

        private void Start()
        {
            // Collider stays null until Start has run.
            _collider = GetComponent<Collider>();
        }

        public Collider Collider => _collider;
    }
}
