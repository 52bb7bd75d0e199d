/*
 * Counts work time for producer buildings in the Work state and, once WorkTime is reached, queues
 * a switch to Idle and adds one good per unit of the current production count at the building
 * slot's production points. It runs after StateTransitionSystem, so the Work tag it relies on is
 * removed early in the next frame and the output is added once per work cycle. The injected fields
 * must be set before the first update.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemWork : ComponentSystem
    {
        private EntityQuery _query;
        
        [Inject]
        private Core.Level.Buildings.LevelBuildingsTransformData _levelBuildingsTransformData;

        [Inject]
        private LevelGoodsState _levelGoodsState;
        
        protected override void OnCreate()
        {
            base.OnCreate();
            _query = GetEntityQuery(ComponentType.ReadOnly<ProducerBuildingWorkStateData>(), 
                ComponentType.ReadOnly<ProducerBuildingSettingsData>());
        }

        protected override void OnUpdate()
        {
            // Read once so every building advances by the same frame time.
            var timeDelta = Time.DeltaTime;

            Entities.With(_query)
                .ForEach((Entity entity,
                    ref ProducerBuildingWorkStateData producerBuildingWorkStateData, 
                    ref ProducerBuildingSettingsData producerBuildingSettingsData,
                    ref LevelBuildingSlotData levelBuildingSlotData,
                    ref ProducerBuildingCurrentProductionCountData producerBuildingCurrentProductionCountData) =>
                {
                    // The elapsed time lives on the Work tag itself, so it restarts from the
                    // default of zero each time the tag is added again; with WorkTime 10 and
                    // 0.5-second frames, 20 frames pass.
                    producerBuildingWorkStateData.CurrentTime += timeDelta;
                    if (producerBuildingWorkStateData.CurrentTime < producerBuildingSettingsData.WorkTime)
                    {
                        return;
                    }

                    // Queued through the command buffer; StateTransitionSystem then removes the
                    // Work tag and adds the Idle tag.
                    PostUpdateCommands.AddComponent(entity, 
                        new ProducerBuildingTransitionData { State = ProducerBuildingState.Idle });

                    // Production point i is read for each good, so the slot's point list must hold
                    // at least as many entries as the production count; a count of zero adds
                    // nothing.
                    for (int i = 0; i < producerBuildingCurrentProductionCountData.Value; i++)
                    {
                        var position = 
                            _levelBuildingsTransformData.BuildingsProductionPoints.GetValue(levelBuildingSlotData.Value).GetValue(i);
                        _levelGoodsState.AddGood(producerBuildingSettingsData.GoodsType, position, false);    
                    }
                });
        }
    }
}
