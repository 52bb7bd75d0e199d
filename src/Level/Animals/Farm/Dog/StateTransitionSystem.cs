/*
 * Defines the dog's state and transition components. Applying a transition swaps the per-state
 * tag, then requests movement and animator changes. Unlike the cat version, leaving Walk looks at
 * the target state, because a walk can end in either a new search or a bark. Leaving Bark always
 * goes back to searching.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Animals.Movement;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    public struct DogStateData : IStateData<DogState>, IComponentData
    {
        public DogState State { get; set; }
    }

    public struct DogTransitionData : IStateData<DogState>, IComponentData
    {
        public DogState State { get; set; }
    }

    [UpdateInGroup(typeof(DogSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<DogState, DogStateData, DogTransitionData>
    {
        protected override void PerformTransition(Entity entity, DogState fromState, DogState toState)
        {
            switch (fromState)
            {
                case DogState.FindDestination:
                    PostUpdateCommands.RemoveComponent<DogFindDestinationStateData>(entity);
                    PostUpdateCommands.AddComponent<DogWalkStateData>(entity);
                    break;
                case DogState.Walk:
                    PostUpdateCommands.RemoveComponent<DogWalkStateData>(entity);

                    // The tag added after Walk follows the target state: FindDestination or Bark.
                    if (toState == DogState.FindDestination)
                    {
                        PostUpdateCommands.AddComponent<DogFindDestinationStateData>(entity);
                    }
                    else if (toState == DogState.Bark)
                    {
                        PostUpdateCommands.AddComponent<DogBarkStateData>(entity);
                    }

                    break;

                case DogState.Bark:
                    PostUpdateCommands.RemoveComponent<DogBarkStateData>(entity);
                    PostUpdateCommands.AddComponent<DogFindDestinationStateData>(entity);
                    break;
            }

            // Entering Bark or FindDestination requests slow movement with a zero modifier.
            // Entering Walk leaves movement unchanged here.
            if (toState == DogState.Bark || toState == DogState.FindDestination)
            {
                PostUpdateCommands.AddComponent(entity,
                    new SetAnimalMovementData
                    {
                        MovementType = AnimalMovementType.Slow,
                        MovementModifier = 0f
                    });
            }

            // FindDestination is shown with the Walk animator value, so the animator stays in its
            // walk state while a new target is chosen. The cast passes the enum's numeric value.
            PostUpdateCommands.AddComponent(entity,
                new SetAnimatorStateParameterData
                {
                    Value = (int) (toState == DogState.FindDestination ? DogState.Walk : toState)
                });
        }
    }
}
