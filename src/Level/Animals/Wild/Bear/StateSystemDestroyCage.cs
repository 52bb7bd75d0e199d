/*
 * Advances the break-out timer of each bear in the DestroyCage state. It feeds the bear's progress
 * to the animator as a fraction of its DestroyCageTime.
 */
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemDestroyCage : ComponentSystem
    {
        private EntityQuery _query;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Create entity query
            EntityQueryDesc query = new EntityQueryDesc
            {
                All = new ComponentType[]
                    { 
                        ComponentType.ReadOnly<BearSettingsData>(),
                        ComponentType.ReadOnly<BearDestroyCageStateData>()
                    }
            };
            
            _query = GetEntityQuery(new[] { query });
        }

        protected override void OnUpdate()
        {
            // Update all bears
            var deltaTime = Time.DeltaTime;
            Entities.With(_query)
                .ForEach((Entity entity, Transform transform, 
                    ref BearSettingsData bearSettingsData, ref BearDestroyCageStateData bearDestroyCageStateData) =>
            {
                // Progress is elapsed time over total time, so 1.5 s of a 3 s DestroyCageTime
                // gives 0.5. Nothing here caps the value at 1, and it is queued through the
                // command buffer for the animator parameter system.
                bearDestroyCageStateData.Time += deltaTime;
                PostUpdateCommands.AddComponent(entity, 
                    new SetAnimatorDestroyCageParameterData { Value = bearDestroyCageStateData.Time / bearSettingsData.DestroyCageTime });
            });
        }
    }
}
