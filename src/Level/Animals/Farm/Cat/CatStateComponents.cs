/*
 * Four field-less ECS components; each carries meaning only by being present on an entity or
 * absent.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    public struct CatFindDestinationStateData : IComponentData
    {
    }

    public struct CatWalkStateData : IComponentData
    {
    }

    public struct GoodsAwaitsCat : IComponentData
    {
    }

    public struct GoodsGatheredByCat : IComponentData
    {
    }
}
