/*
 * Late in simulation, destroys every entity marked with the spawn cleanup component, after spawn
 * systems have handled its request.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Spawn
{
    [UpdateInGroup(typeof(LateSimulationSystemGroup))]
    public class SpawnCleanupSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, ref SpawnCleanupData spawnCleanupData) =>
            {
                // Deferred so that destruction happens after iteration finishes.
                PostUpdateCommands.DestroyEntity(entity);
            });
        }
    }
}
