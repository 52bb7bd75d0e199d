/*
 * Brightens a set of renderers toward white for highlighting. Awake records each renderer's
 * starting colour. SetHighlight blends from that colour by a value where 0 is the original and 1
 * is white, and conversion adds the value component that the highlight systems animate.
 */
using System.Linq;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.RendererHighlight
{
    public class RendererHighlightProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        [SerializeField] private Renderer[] _highlightRenderers;
        private Color[] _rendererInitialColors;

        private void Awake()
        {
            if (_highlightRenderers == null || _highlightRenderers.Length == 0)
            {
                // Without an assigned list, the code uses every child renderer whose material has
                // a _Color property, inactive ones included.
                _highlightRenderers = GetComponentsInChildren<Renderer>(true).Where(r => r.material.HasProperty("_Color")).ToArray();
            }

            _rendererInitialColors = _highlightRenderers.Select(r => r.material.color).ToArray();
        }

        public void SetHighlight(float value)
        {
            for (int i = 0; i < _highlightRenderers.Length; i++)
            {
                _highlightRenderers[i].material.color = Color.Lerp(_rendererInitialColors[i], Color.white, value);
            }
        }

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            dstManager.AddComponent<RendererHighlightValueData>(entity);
        }
    }
}
