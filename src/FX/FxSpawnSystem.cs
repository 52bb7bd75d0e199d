/*
 * ECS system that turns spawn requests into effect GameObjects. Each update it instantiates the
 * prefab for every FxSpawnData entity that lacks SpawnCleanupData, at the requested position and
 * rotation, then adds SpawnCleanupData so that entity is not spawned again.
 */
using FarmFrenzy.Common.Spawn;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.FX
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public class FxSpawnSystem : ComponentSystem
    {
        /// <summary>
        /// Filled by Zenject through FxInstaller's QueueForInject, not by the ECS world.
        /// </summary>
        [Inject] private FxPrefabs _fxPrefabs;

        protected override void OnUpdate()
        {
            Entities.WithNone<SpawnCleanupData>().ForEach((Entity entity, ref FxSpawnData fxSpawnData) =>
            {
                Object.Instantiate(_fxPrefabs.GetPrefab(fxSpawnData.Type),
                    fxSpawnData.TransformData.Position,
                    fxSpawnData.TransformData.Rotation);
                EntityManager.AddComponent<SpawnCleanupData>(entity);
            });
        }
    }
}
