/*
 * Each time the object is enabled, swaps the Image's sprite for the localized one named
 * _imageName; if the provider returns no sprite, the current sprite stays.
 */
using FarmFrenzy.Common;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.UI {
    public class LocalizedImage : MonoBehaviour {
        [Inject] private LocalizationProvider _localizationProvider;

        [SerializeField] private string _imageName;

        private void OnEnable() {
            var image = GetComponent<Image>();
            var sprite = _localizationProvider.GetImage(_imageName);
            if (sprite == null) {
                return;
            }

            image.sprite = sprite;
        }
    }
}
