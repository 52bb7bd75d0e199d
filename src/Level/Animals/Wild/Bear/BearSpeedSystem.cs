/*
 * Each frame, after state transitions, sets every bear not in the fear state to slow movement
 * scaled by remaining health. Entities must carry settings, health and AnimalMovementSettingsData
 * to match; fearing bears are skipped and keep whatever movement other code gives them.
 */
using FarmFrenzy.Level.Animals.Movement;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(BearSystemGroup))]
    public class BearSpeedSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.WithNone<BearFearStateData>().ForEach((Entity entity, 
                ref BearSettingsData bearSettingsData, 
                ref BearHealthData bearHealthData, 
                ref AnimalMovementSettingsData animalMovementSettingsData) =>
            {
                // Queued through the command buffer and re-added every frame; a bear at 30 of 100
                // health gets modifier 0.3, and at zero or below the modifier is zero or negative.
                PostUpdateCommands.AddComponent(entity, new SetAnimalMovementData
                {
                    MovementType = AnimalMovementType.Slow,
                    MovementModifier = bearHealthData.Value / bearSettingsData.TotalHealth
                });
            });
        }
    }
}
