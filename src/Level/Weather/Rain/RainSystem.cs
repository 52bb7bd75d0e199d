/*
 * On each rain entity, adds frame time to a current-time counter. When the counter reaches the
 * target time, the system queues GrassSpawnData request entities, each with a random field
 * position and random health, then resets the counter. The target time is never changed here.
 */
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Weather.Rain
{
    [UpdateInGroup(typeof(WeatherSystemGroup))]
    public class RainSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;
            
            Entities.ForEach((
                ref RainSettingsData rainSettingsData,
                ref RainCurrentTimeData rainCurrentTimeData,
                ref RainTargetTimeData rainTargetTimeData) =>
            {
                // Accumulates elapsed time across frames until the target is reached.
                rainCurrentTimeData.Value += deltaTime;

                if (rainCurrentTimeData.Value < rainTargetTimeData.Value)
                {
                    return;
                }

                // Integer Random.Range excludes its upper bound, so the +1 makes the maximum
                // reachable: with min 2 and max 4 the count is 2, 3 or 4.
                var grassCount = Random.Range(rainSettingsData.MinGrassCount, rainSettingsData.MaxGrassCount + 1);

                for (var i = 0; i < grassCount; i++)
                {
                    var position = FieldUtils.GetRandomFieldPoint();
                    position.y = -2f;
                    // The float overload of Random.Range includes both bounds.
                    var grassHealth = Random.Range(rainSettingsData.MinGrassHealth, rainSettingsData.MaxGrassHealth);
                            
                    // Entity creation is queued through PostUpdateCommands because structural
                    // changes cannot be made while ForEach is iterating.
                    var entity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(entity,
                        new GrassSpawnData()
                        {
                            Position = position,
                            GrassHealth = grassHealth
                        });
                }
                        
                // Resets to zero rather than subtracting the target, so any overshoot past the
                // target is discarded.
                rainCurrentTimeData.Value = 0f;
            });
        }
    }
}
