/*
 * Runs the pump's work cycle. Time builds up each frame, and once it reaches WorkTime the water is
 * refilled to capacity and a return to Idle is queued.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [UpdateInGroup(typeof(WaterPumpSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemWork : ComponentSystem
    {
        protected override void OnUpdate()
        {
            float timeDelta = Time.DeltaTime;

            Entities.ForEach((Entity entity,
                ref WaterPumpWorkStateData waterPumpCurrentTimeData,
                ref WaterPumpSettingsData waterPumpSettingsData,
                ref WaterPumpWaterLevelData waterPumpWaterLevelData) =>
            {
                // Counts from zero, since the Idle-to-Work transition adds a fresh
                // WaterPumpWorkStateData. A 3 s WorkTime completes after 150 frames of 0.02 s.
                waterPumpCurrentTimeData.CurrentTime += timeDelta;

                if (waterPumpCurrentTimeData.CurrentTime < waterPumpSettingsData.WorkTime)
                    return;

                // The refill is written immediately, while the state change waits for the command
                // buffer to play back.
                waterPumpWaterLevelData.Value = waterPumpSettingsData.Capacity;

                PostUpdateCommands.AddComponent(entity, new WaterPumpTransitionData
                {
                    State = WaterPumpState.Idle,
                });
            });
        }
    }
}
