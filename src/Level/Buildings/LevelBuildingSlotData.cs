/*
 * Tags an entity with the level slot it represents.
 */
using FarmFrenzy.Core.Level.Buildings;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings
{
    public struct LevelBuildingSlotData : IComponentData
    {
        public LevelBuildingSlot Value;
    }
}
