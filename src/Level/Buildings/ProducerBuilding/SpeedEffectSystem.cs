/*
 * Fades the animator speed boost of working buildings back toward normal. On every update it sends
 * the current value to the animator, lowers it by the fade rate, and removes the effect once it
 * reaches 1 or less.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    public class SpeedEffectSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;
            Entities.ForEach((Entity entity,
                                  ref ProducerBuildingSettingsData producerBuildingSettingsData,
                                  ref ProducerBuildingWorkStateData producerBuildingWorkStateData,
                                  ref ProducerBuildingSpeedEffectData producerBuildingSpeedEffectData) =>
            {
                // The animator receives the value from before this frame's fade, so the last value
                // it sees can still be slightly above 1.
                PostUpdateCommands.AddComponent(entity, new SetAnimatorSpeedParameterData()
                {
                    Value = producerBuildingSpeedEffectData.CurrentValue
                });
                
                producerBuildingSpeedEffectData.CurrentValue -= producerBuildingSettingsData.SpeedEffectFadePerSecond * deltaTime;

                // Example: a modifier of 2 fading at 0.5 per second is removed after about 2
                // seconds.
                if (producerBuildingSpeedEffectData.CurrentValue <= 1f)
                {
                    PostUpdateCommands.RemoveComponent<ProducerBuildingSpeedEffectData>(entity);
                }
            });
        }
    }
}
