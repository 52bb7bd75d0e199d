/*
 * A tag component without fields; it stores nothing and only marks an entity.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalMoneyData : IComponentData
    {
    }
}
