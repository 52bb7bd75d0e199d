/*
 * Applies click damage to bears. For each bear with PointerUpData in the walk, find-destination,
 * fear or appear state, health drops by HealthLossPerClick, and a Caged transition is queued once
 * health reaches zero unless the bear is still appearing. A BearClick effect entity is created for
 * every such click.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.FX;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(BearSystemGroup))]
    public class DamageSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.WithAll<PointerUpData>().WithAny<BearWalkStateData, BearFindDestinationStateData, 
                    BearFearStateData, BearAppearStateData>().ForEach((Entity entity, 
                ref BearSettingsData bearSettingsData, 
                ref BearHealthData bearHealthData) =>
            {
                // Written back through the ref parameter; health is not clamped, so extra clicks
                // push it below zero, e.g. 100 minus five clicks of 25 gives -25.
                bearHealthData.Value -= bearSettingsData.HealthLossPerClick;
                if (bearHealthData.Value <= 0)
                {
                    // While appearing the cage is left to BearProxy.ParachuteFinish, which checks
                    // health when the parachute lands and chooses Caged there.
                    if (EntityManager.HasComponent<BearAppearStateData>(entity) == false)
                    {
                        PostUpdateCommands.AddComponent(entity, new BearTransitionData
                        {
                            State = BearState.Caged
                        });
                    }
                }
                
                // Created whether or not the click caged the bear, so every click gives feedback.
                var fxEntity = PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(fxEntity,
                    new FxSpawnData() {Type = FxType.BearClick});
            });
        }
    }
}
