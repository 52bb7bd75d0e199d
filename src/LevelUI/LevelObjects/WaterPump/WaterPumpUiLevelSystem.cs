/*
 * Animates water pump level images toward the pump's current fill ratio. While the pump works, the
 * target is elapsed work time over total work time; otherwise it is stored water over capacity.
 * Each image then moves toward that target at its own rate per second without overshooting.
 */
using FarmFrenzy.Level.Buildings.WaterPump;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.UI;

namespace FarmFrenzy.LevelUI.LevelObjects.WaterPump
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class WaterPumpUiLevelSystem : ComponentSystem
    {
        private EntityQuery _query;
        private EntityQuery _waterPumpQuery;

        protected override void OnCreate()
        {
            base.OnCreate();
            _query = GetEntityQuery(
                ComponentType.ReadOnly<Image>(),
                ComponentType.ReadOnly<WaterPumpUiLevelData>());
            _waterPumpQuery = GetEntityQuery(
                ComponentType.ReadOnly<WaterPumpSettingsData>());
        }

        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;

            // GetSingletonEntity needs exactly one pump, so any other count skips the update.
            if (_waterPumpQuery.CalculateEntityCount() != 1)
                return;

            var waterPumpEntity = _waterPumpQuery.GetSingletonEntity();
            
            float waterRate;
            if (EntityManager.HasComponent<WaterPumpWorkStateData>(waterPumpEntity))
            {
                waterRate = EntityManager.GetComponentData<WaterPumpWorkStateData>(waterPumpEntity).CurrentTime /
                            EntityManager.GetComponentData<WaterPumpSettingsData>(waterPumpEntity).WorkTime;
            }
            else
            {
                // The cast makes the division floating point, so 3 units over a capacity of 10
                // gives 0.3.
                waterRate =
                    (float) EntityManager.GetComponentData<WaterPumpWaterLevelData>(waterPumpEntity).Value /
                    EntityManager.GetComponentData<WaterPumpSettingsData>(waterPumpEntity).Capacity;
            }

            Entities
                .With(_query)
                .ForEach((Image levelImage, ref WaterPumpUiLevelData waterPumpUiLevelData) =>
                {
                    var currentRate = levelImage.fillAmount;
                    var sign = currentRate < waterRate ? 1f : -1f;
                    var rate = currentRate + waterPumpUiLevelData.LevelRatePerSecond * deltaTime * sign;
                    // Clamping to the target stops overshoot. With fill 0.2, target 0.5, a rate of
                    // 1 per second and 0.1 s frames, fill goes 0.3, 0.4, 0.5 and then stays there:
                    // at equality the step goes down and max pulls it back.
                    rate = sign < 0 ? math.max(waterRate, rate) : math.min(waterRate, rate);
                    levelImage.fillAmount = rate;
                });
        }
    }
}
