/*
 * Current highlight value for a renderer.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.RendererHighlight
{
    public struct RendererHighlightValueData : IComponentData
    {
        public float CurrentValue;
    }
}
