/*
 * The warehouse box kind that a gathering goal refers to.
 */
using FarmFrenzy.Core.Level.WarehouseBox;
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalGoodsGatherData : IComponentData
    {
        public LevelWarehouseBox Type;
    }
}
