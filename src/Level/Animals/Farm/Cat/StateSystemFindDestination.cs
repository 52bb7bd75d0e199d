/*
 * Picks a destination for each cat in the find-destination state: the nearest free goods item, or
 * a random field point when no item is free. Goods already claimed by a cat, or that are being
 * picked up, dropped or moved, are left out of the goods query. Within one update, a local array
 * of flags stops two cats from claiming the same item. A claim is marked on the goods entity
 * through deferred commands, and the walk state is requested through a transition component, which
 * the transition system applies on a later pass.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Common;
using FarmFrenzy.Level.Goods;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    [UpdateInGroup(typeof(CatSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemFindDestination : ComponentSystem
    {
        /// <summary>
        /// Cats that are waiting for a destination; their walk target is written here.
        /// </summary>
        private EntityQuery _query;
        private EntityQuery _goodsQuery;

        protected override void OnCreate()
        {
            base.OnCreate();

            _query = GetEntityQuery(ComponentType.ReadOnly<CatFindDestinationStateData>(),
                ComponentType.ReadWrite<CatWalkTargetData>());

            // Goods that can still be claimed. Items with a pointer-up, awaiting-cat, drop or
            // translation component are excluded.
            _goodsQuery = GetEntityQuery(ComponentType.ReadOnly<GoodsTypeData>(),
                ComponentType.ReadOnly<Transform>(),
                ComponentType.Exclude<PointerUpData>(),
                ComponentType.Exclude<GoodsAwaitsCat>(),
                ComponentType.Exclude<GoodsDropData>(),
                ComponentType.Exclude<GoodsTranslationData>());
        }

        protected override void OnUpdate()
        {
            // The entity array and the Transform array come from the same query, so index i refers
            // to the same goods item in both.
            var goodsArray = _goodsQuery.ToEntityArray(Allocator.TempJob);
            var goodsPositions = _goodsQuery.ToComponentArray<Transform>();
            // One claim flag per goods item, all starting at 0. A flag is set to 1 when a cat
            // picks that item, so later cats in this loop skip it. The awaiting-cat component
            // added below is deferred and would not yet hide the item from this loop.
            var occupiedGoods = new NativeArray<int>(goodsArray.Length, Allocator.Temp);

            Entities
                .With(_query)
                .ForEach((Entity entity, NavMeshAgent navMeshAgent, ref CatWalkTargetData catWalkTargetData) =>
                {
                    var minDistance = float.MaxValue;
                    var minDistanceIndex = -1;

                    for (var i = 0; i < goodsPositions.Length; i++)
                    {
                        // Skips the item this cat has just reached, so it is not picked again
                        // straight after gathering.
                        if (catWalkTargetData.LastVisitedGoodsEntity == goodsArray[i])
                        {
                            continue;
                        }
                        
                        if (occupiedGoods[i] == 1)
                        {
                            continue;
                        }

                        // This is straight-line distance, not nav path length. For items at 3 and
                        // 5 units, the one at 3 wins unless it is occupied or was the last one
                        // visited.
                        var distance = Vector3.Distance(navMeshAgent.transform.position, goodsPositions[i].position);

                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            minDistanceIndex = i;
                        }
                    }

                    // The last-visited skip applies to this single search only.
                    catWalkTargetData.LastVisitedGoodsEntity = Entity.Null;
                    
                    if (minDistanceIndex >= 0)
                    {
                        var goodsEntity = goodsArray[minDistanceIndex];
                        occupiedGoods[minDistanceIndex] = 1;
                        
                        navMeshAgent.destination = goodsPositions[minDistanceIndex].position;
                        // Resets the stall check in the walk system, so the first walk update can
                        // never look like a lack of progress.
                        catWalkTargetData.LastRemainingDistance = float.MaxValue;
                        catWalkTargetData.GoodsEntity = goodsEntity;

                        PostUpdateCommands.AddComponent(entity, new CatTransitionData {State = CatState.Walk});
                        PostUpdateCommands.AddComponent(entity,
                            new SetAnimalMovementData
                            {
                                MovementType = AnimalMovementType.Fast,
                                MovementModifier = 1f
                            });
                        // Hides the item from the goods queries of both cat systems from the next
                        // update on.
                        PostUpdateCommands.AddComponent<GoodsAwaitsCat>(goodsEntity);
                    }
                    else
                    {
                        // With no free item, the cat wanders slowly instead.
                        WalkToRandomPoint(entity, navMeshAgent, ref catWalkTargetData);

                        PostUpdateCommands.AddComponent(entity,
                            new SetAnimalMovementData
                            {
                                MovementType = AnimalMovementType.Slow,
                                MovementModifier = 1f
                            });
                    }
                });

            goodsArray.Dispose();
            occupiedGoods.Dispose();
        }

        /// <summary>
        /// Sends the cat to a random field point and releases any goods it had claimed, so other
        /// cats can choose that item again.
        /// </summary>
        private void WalkToRandomPoint(Entity entity, NavMeshAgent navMeshAgent, ref CatWalkTargetData catWalkTargetData)
        {
        	var destination = FieldUtils.GetRandomFieldPoint();
            catWalkTargetData.LastRemainingDistance = float.MaxValue;

            // The claimed entity may have been destroyed since it was claimed. Removing a
            // component from a missing entity would fail when the commands are played back.
            if (EntityManager.Exists(catWalkTargetData.GoodsEntity))
            {
                PostUpdateCommands.RemoveComponent<GoodsAwaitsCat>(catWalkTargetData.GoodsEntity);
            }

            catWalkTargetData.GoodsEntity = Entity.Null;
            navMeshAgent.destination = destination;

            PostUpdateCommands.AddComponent(entity, new CatTransitionData {State = CatState.Walk});
        }
    }
}
