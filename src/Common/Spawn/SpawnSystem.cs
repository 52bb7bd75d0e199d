/*
 * Base class for systems that read each spawn request entity, which holds a TransformData and
 * request data of type T. Each request spawns its object once and is then marked, so the cleanup
 * system destroys it later in the frame.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Spawn
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public abstract class SpawnSystem<T> : ComponentSystem where T : struct, IComponentData
    {
        protected abstract void SpawnObject(T spawnData, TransformData transformData);
        
        protected override void OnUpdate()
        {
            // Requests that are already marked are skipped, so one request never spawns twice even
            // if it survives into another update.
            Entities.WithNone<SpawnCleanupData>().ForEach((
                    Entity entity,
                    ref TransformData transformData,
                    ref T spawnData
                ) =>
                {
                    SpawnObject(spawnData, transformData);   
                    PostUpdateCommands.AddComponent<SpawnCleanupData>(entity);
                }
            );
        }
    }
}
