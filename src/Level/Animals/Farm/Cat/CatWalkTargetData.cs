/*
 * Cat walk data: the last remaining distance, the target goods entity and the last goods entity
 * visited.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    public struct CatWalkTargetData : IComponentData
    {
        public float LastRemainingDistance;
        public Entity GoodsEntity;
        public Entity LastVisitedGoodsEntity;
    }
}
