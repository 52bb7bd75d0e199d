/*
 * Three empty IComponentData tags, each carrying no data and marking an entity only by being
 * present.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Goods
{
    public struct GoodsDropData : IComponentData
    {
    }

    public struct GoodsTranslationData : IComponentData
    {
    }

    public struct GoodsDisappearData : IComponentData
    {
    }
}
