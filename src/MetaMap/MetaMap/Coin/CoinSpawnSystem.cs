/*
 * Turns each pending coin spawn request into a coin GameObject from the spawn config. The coin
 * starts at zero scale and gets a CoinProxy filled with appear settings and its value. Conversion
 * then gives it the data the appear, click and disappear systems use. Each request is tagged as
 * handled and a goods-appear effect is requested.
 */
using FarmFrenzy.Common.Spawn;
using FarmFrenzy.MetaMap.Config;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public class CoinSpawnSystem : ComponentSystem
    {
        [Inject]
        private MetaBuildingsSpawnConfig _metaBuildingsSpawnConfig;

        private EntityQuery _spawnQuery;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Excluding SpawnCleanupData means a request is processed only once, because the loop
            // tags it below.
            _spawnQuery = GetEntityQuery(ComponentType.ReadOnly<CoinSpawnData>(),
                ComponentType.Exclude<SpawnCleanupData>());
        }

        protected override void OnUpdate()
        {
            Entities.With(_spawnQuery)
                .ForEach((Entity entity, ref CoinSpawnData coinSpawnData) =>
                {
                    var coin = _metaBuildingsSpawnConfig.SpawnCoin(coinSpawnData.Type);

                    // The coin starts invisible so it does not show at full size before the appear
                    // animation scales it up.
                    coin.transform.localScale = UnityEngine.Vector3.zero;

                    // The proxy's fields are set right after AddComponent, before conversion
                    // copies them onto the entity.
                    var proxy = coin.AddComponent<CoinProxy>();
                    proxy.AppearSettingsData = new CoinAppearSettingsData
                    {
                        AppearEasing = _metaBuildingsSpawnConfig.AppearEasing,
                        AppearTime = _metaBuildingsSpawnConfig.AppearTime
                    };
                    proxy.CoinData = new CoinData
                    {
                        Value = coinSpawnData.CoinValue,
                        BuildingType = coinSpawnData.Type
                    };

                    // The tag is added through the command buffer, so the request stays matched
                    // until this update's iteration ends.
                    PostUpdateCommands.AddComponent<SpawnCleanupData>(entity);
                    var fxEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(fxEntity, new FX.FxSpawnData
                    {
                        Type = FX.FxType.GoodsAppear
                    });
                });
        }
    }
}
