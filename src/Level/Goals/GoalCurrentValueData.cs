/*
 * Integer current value of a level goal.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalCurrentValueData : IComponentData
    {
        public int Value;
    }
}
