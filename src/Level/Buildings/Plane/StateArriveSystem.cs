/*
 * Unloads a plane in the arrive state by spawning every good listed in its box buffer at random
 * points on the field, then requests the AwaitAnimationEnd state. Goods are created through the
 * injected LevelGoodsState. The buffer removal and the state request are both deferred to
 * PostUpdateCommands.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Common;
using FarmFrenzy.Level.Goods;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [UpdateInGroup(typeof(PlaneSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateArriveSystem : ComponentSystem
    {
        [Inject] private LevelGoodsState _levelGoodsState;
        
        protected override void OnUpdate()
        {
            Entities.WithAll<PlaneArriveStateData>()
                .ForEach((Entity entity, DynamicBuffer<PlaneBoxBufferElement> boxBufferElements) =>
                {
                    foreach (PlaneBoxBufferElement boxBufferElement in boxBufferElements)
                    {
                        // Each buffer element holds a goods type and a count; a count of zero or
                        // less spawns nothing for that type.
                        for (int i = 0; i < boxBufferElement.Count; i++)
                        {
                            Vector3 randomFieldPoint = FieldUtils.GetRandomFieldPoint();
                            // Replaces the zero height returned by GetRandomFieldPoint with a
                            // fixed height.
                            randomFieldPoint.y = -2.2f;

                            _levelGoodsState.AddGood(boxBufferElement.GoodsType, new TransformData(randomFieldPoint), true);
                        }
                    }
                    
                    // The query requires this buffer, so removing it stops the entity from
                    // matching again and the goods are spawned only once.
                    PostUpdateCommands.RemoveComponent<PlaneBoxBufferElement>(entity);
                    
                    PostUpdateCommands.AddComponent(entity, new PlaneTransitionData
                    {
                        State = PlaneState.AwaitAnimationEnd
                    });
                });
        }
    }
}
