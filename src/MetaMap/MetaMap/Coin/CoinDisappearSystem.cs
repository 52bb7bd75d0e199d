/*
 * Shrinks a collected coin back to zero using the same easing and duration as its appear
 * animation. Once the timer completes, it destroys both the GameObject and its entity.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public class CoinDisappearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            float deltaTime = UnityEngine.Time.unscaledDeltaTime;
            Entities.ForEach((Entity entity,
                Transform transform,
                ref CoinDisappearData disappearData,
                ref CoinAppearSettingsData appearSettingsData) =>
            {
                // The timer is clamped to AppearTime, so the final frame lands exactly on the end
                // state.
                disappearData.CurrentTime = math.min(disappearData.CurrentTime + deltaTime, appearSettingsData.AppearTime);

                // Inverting the eased value runs the appear curve in reverse: a ratio of 0 gives
                // full scale and a ratio of 1 gives zero.
                transform.localScale = Vector3.one * (1f - EasingFunction
                              .GetEasingFunction(appearSettingsData.AppearEasing).Invoke(0f, 1f,
                                  disappearData.CurrentTime / appearSettingsData.AppearTime));

                if (disappearData.CurrentTime >= appearSettingsData.AppearTime)
                {
                    // The GameObject is destroyed directly, while the entity is destroyed through
                    // the deferred command buffer after iteration.
                    Object.Destroy(EntityManager.GetComponentObject<Transform>(entity).gameObject);
                    PostUpdateCommands.DestroyEntity(entity);
                }
            });
        }
    }
}
