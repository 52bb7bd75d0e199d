/*
 * Adds the frame time to each riding car's timer and, once the timer reaches the configured ride
 * time, queues the Arrive transition.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(CarSystemGroup))]
    public class StateRideSystem : ComponentSystemGroup
    {
        protected override void OnUpdate()
        {
            float deltaTime = Time.DeltaTime;

            Entities.ForEach((Entity entity,
                ref CarSettingsData carSettingsData,
                ref CarRideStateData carCurrentRideTimeData) =>
            {
                // Starts from zero because the Ride transition adds a fresh CarRideStateData. For
                // example, a 5 s ride at 0.02 s frames arrives after 250 frames.
                carCurrentRideTimeData.RideTime += deltaTime;

                if (carCurrentRideTimeData.RideTime >= carSettingsData.RideTime)
                {
                    PostUpdateCommands.AddComponent(entity, new CarTransitionData
                    {
                        State = CarState.Arrive,
                    });
                }
            });
        }
    }
}
