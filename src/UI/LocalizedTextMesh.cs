/*
 * Each time the object is enabled, fills its TextMeshPro text from _localizationKey and turns
 * literal backslash-n sequences into real line breaks.
 */
using FarmFrenzy.Common;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.UI {
    public class LocalizedTextMesh : MonoBehaviour {
        [Inject] private LocalizationProvider _localizationProvider;

        [SerializeField] private string _localizationKey;

        private void OnEnable() {
            var textMesh = GetComponent<TextMeshProUGUI>();
            textMesh.text = _localizationProvider.GetString(_localizationKey);
            textMesh.text = textMesh.text.Replace("\\n", "\n");
        }
    }
}
