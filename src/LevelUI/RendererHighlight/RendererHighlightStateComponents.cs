/*
 * Three empty IComponentData tags that hold no values; an entity is marked by which of them it
 * carries.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.RendererHighlight
{
    public struct RendererHighlightInData : IComponentData
    {
    }

    public struct RendererHighlightOutData : IComponentData
    {
    }

    public struct RendererHighlightedData : IComponentData
    {
    }
}
