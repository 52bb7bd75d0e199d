/*
 * Grows each newly spawned coin from zero to full size over the configured appear time. The eased
 * scale is driven by unscaled frame time. When the timer reaches its end, the appear marker is
 * removed, which makes the coin clickable.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public class CoinAppearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Unscaled time keeps the coin animating even when Time.timeScale is slowed or zero.
            float deltaTime = UnityEngine.Time.unscaledDeltaTime;
            Entities.ForEach((Entity entity,
                Transform transform,
                ref CoinAppearSettingsData appearSettingsData,
                ref CoinAppearData appearData) =>
            {
                // The timer is clamped to AppearTime, so the ratio below ends at exactly 1. For
                // example, with AppearTime 0.5 and frames of 0.2 the timer reads 0.2, 0.4, then
                // 0.5.
                appearData.CurrentTime = math.min(appearData.CurrentTime + deltaTime, appearSettingsData.AppearTime);

                transform.localScale = Vector3.one * EasingFunction
                    .GetEasingFunction(appearSettingsData.AppearEasing).Invoke(0f, 1f,
                        appearData.CurrentTime / appearSettingsData.AppearTime);

                //Remove appear data after animation completed
                if (appearData.CurrentTime >= appearSettingsData.AppearTime)
                {
                    // The removal is deferred until after the ForEach, so it is safe to do inside
                    // the iteration.
                    PostUpdateCommands.RemoveComponent<CoinAppearData>(entity);
                }
            });
        }
    }
}
