/*
 * Counts how long each idle goods item has lain on the field and starts its disappearance once the
 * wait time is reached. Goods that are dropping, already disappearing or flying to the warehouse
 * are skipped. On expiry the easing range is reversed and EasingProgressData plus
 * GoodsDisappearData are queued. GoodsDisappearSystem then destroys the item once the easing
 * progress component is gone.
 */
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Goods
{
    [UpdateInGroup(typeof(GoodsSystemGroup))]
    public class GoodsTimeToGatherSystem : ComponentSystem
    {
        [Inject]
        private ILevelDescription _levelDescription;
        
        protected override void OnUpdate()
        {
            float deltaTime = Time.DeltaTime;
            Entities.WithNone<GoodsDisappearData, GoodsDropData, GoodsTranslationData>()
                .ForEach((Entity entity, ref GoodsTimeToGatherData goodsTimeToGatherData, ref GoodsLifetimeData goodsLifetime, ref EasingSettingsData easingSettingsData) =>
                {
                    goodsLifetime.Value += deltaTime;

                    // Cool weather uses FallValue and any other weather uses Value; for example,
                    // with Value 5 an item expires on the first frame its lifetime reaches 5
                    // seconds.
                    float waitTime = _levelDescription.LevelWeather == LevelWeather.Cool ? goodsTimeToGatherData.FallValue : goodsTimeToGatherData.Value;
                    
                    if (goodsLifetime.Value >= waitTime)
                    {
                        // Swapping start and end runs the easing backwards; for example, a range
                        // of 0 to 1 becomes 1 to 0.
                        float buffer = easingSettingsData.StartValue;
                        
                        easingSettingsData.StartValue = easingSettingsData.EndValue;
                        easingSettingsData.EndValue = buffer;
                        
                        PostUpdateCommands.AddComponent<EasingProgressData>(entity);
                        // GoodsDisappearData removes the entity from this query on later frames,
                        // so the swap happens only once.
                        PostUpdateCommands.AddComponent<GoodsDisappearData>(entity);
                    }
                });
        }
    }
}
