/*
 * While a dog is in the bark state, checks each frame whether its target bear still exists and is
 * still free. Once the bear is gone, caged or breaking its cage, it queues a transition back to
 * FindDestination, which takes effect after command buffer playback.
 */
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    [UpdateInGroup(typeof(DogSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemBark : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Update all dogs
            Entities
                .WithAll<DogBarkStateData>()
                .ForEach((Entity entity, ref DogWalkTargetData dogWalkTargetData) =>
                {
                    // Any one of the three conditions ends the bark; a destroyed bear entity fails
                    // the Exists check.
                    if (!EntityManager.Exists(dogWalkTargetData.BearEntity) ||
                        EntityManager.HasComponent<Wild.Bear.BearCagedStateData>(dogWalkTargetData.BearEntity) || 
                        EntityManager.HasComponent<Wild.Bear.BearDestroyCageStateData>(dogWalkTargetData.BearEntity))
                    {
                        // No bear to chase / No state data 
                        PostUpdateCommands.AddComponent(entity, new DogTransitionData
                        {
                            State = DogState.FindDestination
                        });
                    }
                });
        }
    }
}
