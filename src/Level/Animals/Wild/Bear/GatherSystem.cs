/*
 * Hands caged bears that carry PointerUpData to the level warehouse. The query needs
 * BearSettingsData and PointerUpData plus either the caged or the destroying-cage tag, so
 * free-walking bears are never gathered. TryAddBear receives the command buffer, the entity and
 * its Transform, and the outcome is up to that method. Any changes it queues through the buffer
 * land after this update.
 */
using FarmFrenzy.Common.Input;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class GatherSystem : ComponentSystem
    {
        private EntityQuery _query;

        /// <summary>
        /// Filled in by Zenject injection, and it must be in place before the first update that
        /// finds a matching bear.
        /// </summary>
        [Inject]
        private LevelWarehouseState _levelWarehouseState;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Create entity query
            EntityQueryDesc query = new EntityQueryDesc
            {
                All = new ComponentType[]
                    { 
                        ComponentType.ReadOnly<BearSettingsData>(),
                        ComponentType.ReadOnly<PointerUpData>()
                    },
                Any = new ComponentType[]
                    {
                        ComponentType.ReadOnly<BearCagedStateData>() ,
                        ComponentType.ReadOnly<BearDestroyCageStateData>()
                    }
            };
            
            _query = GetEntityQuery(new[] { query });
        }

        protected override void OnUpdate()
        {
            // Update all bears
            Entities.With(_query)
                .ForEach((Entity entity, Transform transform, ref BearSettingsData bearSettingsData) =>
                {
                    _levelWarehouseState.TryAddBear(PostUpdateCommands, entity, transform);
                });
        }
    }
}
