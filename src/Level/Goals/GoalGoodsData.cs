/*
 * The warehouse box kind that a goods goal refers to.
 */
using FarmFrenzy.Core.Level.WarehouseBox;
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalGoodsData : IComponentData
    {
        public LevelWarehouseBox Type;
    }
}
