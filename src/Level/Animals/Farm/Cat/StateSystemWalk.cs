/*
 * Moves cats in the walk state toward their target and decides when they should search again. A
 * cat walking without goods searches again as soon as any free goods exist. Coming within one unit
 * of the target gathers the goods. A remaining distance that barely changes between updates counts
 * as stuck and releases the claim. Each of these outcomes requests the find-destination state
 * through a transition component.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.Level.Goods;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(CatSystemGroup))]
    public class StateSystemWalk : ComponentSystem
    {
        private EntityQuery _query;
        private EntityQuery _goodsQuery;

        protected override void OnCreate()
        {
            base.OnCreate();

            _query = GetEntityQuery(ComponentType.ReadOnly<CatWalkStateData>(),
                ComponentType.ReadWrite<CatWalkTargetData>());

            // Uses the same filter as the find-destination system and is only used to count free
            // goods.
            _goodsQuery = GetEntityQuery(ComponentType.ReadOnly<GoodsTypeData>(),
                ComponentType.ReadOnly<Transform>(),
                ComponentType.Exclude<PointerUpData>(),
                ComponentType.Exclude<GoodsAwaitsCat>(),
                ComponentType.Exclude<GoodsDropData>(),
                ComponentType.Exclude<GoodsTranslationData>());
        }

        protected override void OnUpdate()
        {
            Entities
                .WithAll<CatWalkStateData>()
                .ForEach((Entity entity, ref CatWalkTargetData catWalkTargetData, Transform transform,
                    NavMeshAgent navMeshAgent) =>
                {
                    // Lets a wandering cat break off its random walk as soon as something becomes
                    // free to gather.
                    if (catWalkTargetData.GoodsEntity == Entity.Null && _goodsQuery.CalculateEntityCount() > 0)
                    {
                        PostUpdateCommands.AddComponent(entity, new CatTransitionData {State = CatState.FindDestination});
                        return;
                    }
                    
                    var distance = navMeshAgent.remainingDistance;
                    
                    // Being within one unit counts as arrival, both for goods targets and for
                    // random points.
                    if (distance <= 1f)
                    {
                        // Remembered so the next search skips this item.
                        catWalkTargetData.LastVisitedGoodsEntity = catWalkTargetData.GoodsEntity;
                        
                        PostUpdateCommands.AddComponent(entity, new CatTransitionData {State = CatState.FindDestination});
                        if (EntityManager.Exists(catWalkTargetData.GoodsEntity))
                        {
                            // Adds the same pointer-up component that input uses, plus a
                            // gathered-by-cat marker, and drops the claim marker.
                            PostUpdateCommands.AddComponent<PointerUpData>(catWalkTargetData.GoodsEntity);
                            PostUpdateCommands.AddComponent<GoodsGatheredByCat>(catWalkTargetData.GoodsEntity);
                            PostUpdateCommands.RemoveComponent<GoodsAwaitsCat>(catWalkTargetData.GoodsEntity);
                        }
                        
                        catWalkTargetData.GoodsEntity = Entity.Null;
                    }
                    else
                    {
                        // Stall check: for example, 4.002 followed by 4.000 differs by 0.002,
                        // which is under 0.005, so the cat gives up this target. Because the last
                        // distance starts at float.MaxValue, the first update never triggers this
                        // check.
                        if (math.abs(distance - catWalkTargetData.LastRemainingDistance) < 0.005f)
                        {
                            PostUpdateCommands.AddComponent(entity,
                                new CatTransitionData {State = CatState.FindDestination});
                            if (EntityManager.Exists(catWalkTargetData.GoodsEntity))
                            {
                                PostUpdateCommands.RemoveComponent<GoodsAwaitsCat>(catWalkTargetData.GoodsEntity);
                            }
                        }
                        
                        catWalkTargetData.LastRemainingDistance = distance;
                    }


                    // Turns the cat to face the point the agent will move to next.
                    transform.LookAt(navMeshAgent.nextPosition);
                });
        }
    }
}
