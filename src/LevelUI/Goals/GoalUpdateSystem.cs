/*
 * Each frame, every goal UI component is matched by index to the goal entity with the same index
 * and shown that goal's current and target values. All goal entities are scanned once per UI
 * component.
 */
using FarmFrenzy.Level.Goals;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.Goals
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class GoalUpdateSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .ForEach((LevelGoalUi levelGoalUi) =>
                {
                    var goalIndex = levelGoalUi.Index;
                    Entities.ForEach(
                        (ref GoalCurrentValueData goalCurrentValueData,
                            ref GoalData goalData) =>
                        {
                            // A UI component with no matching goal is never updated, and a
                            // duplicate goal index would update it more than once in a frame.
                            if (goalIndex != goalData.Index)
                                return;
                            levelGoalUi.UpdateGoal(goalCurrentValueData.Value, goalData.TargetValue);
                        });
                });
        }
    }
}
