/*
 * Level goal entry: its index, its LevelGoal type and the target value to reach.
 */
using FarmFrenzy.Core.Level;
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalData : IComponentData
    {
        public int Index;
        public LevelGoal Type;
        public int TargetValue;
    }
}
