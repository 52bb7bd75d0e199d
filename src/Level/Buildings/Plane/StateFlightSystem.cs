/*
 * Adds the frame delta to each flying plane's flight time and queues the Arrive transition once it
 * reaches the configured flight time.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(PlaneSystemGroup))]
    public class StateFlightSystem : ComponentSystemGroup
    {
        protected override void OnUpdate()
        {
            float deltaTime = Time.DeltaTime;

            Entities.ForEach((Entity entity,
                ref PlaneSettingsData planeSettingsData,
                ref PlaneFlightStateData planeFlightStateData) =>
            {
                // Each flight starts at zero because the Flight transition adds a fresh
                // PlaneFlightStateData. For example, 4 s at 0.02 s frames takes 200 frames.
                planeFlightStateData.FlightTime += deltaTime;

                if (planeFlightStateData.FlightTime >= planeSettingsData.FlightTime)
                {
                    PostUpdateCommands.AddComponent(entity, new PlaneTransitionData
                    {
                        State = PlaneState.Arrive,
                    });
                }
            });
        }
    }
}
