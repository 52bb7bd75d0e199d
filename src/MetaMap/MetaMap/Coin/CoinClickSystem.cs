/*
 * Collects a coin when it receives a pointer-up and is not mid-animation. The coin's value goes
 * into the active profile's wallet and that building's uncollected coins are cleared. The coin
 * then starts its disappear animation and the profile is saved. A click effect is requested
 * through a new FX entity.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.FX;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public class CoinClickSystem : ComponentSystem
    {
        [Inject]
        private ProfileProvider _profileProvider;

        private MetaMapResourcesPanel _metaMapResourcesPanel;
        
        protected override void OnUpdate()
        {
            // Until the injected profile provider is present, the whole update is skipped.
            if (_profileProvider == null)
            {
                return;
            }

            if (_metaMapResourcesPanel == null)
            {
                // The panel is looked up once and then cached for every later collection.
                _metaMapResourcesPanel = UnityEngine.Object.FindObjectOfType<MetaMapResourcesPanel>();
            }

            var activeProfile = _profileProvider.ActiveProfile;
            
            // Excluding appear and disappear data blocks clicks during either animation. It also
            // stops the same coin being collected on a later frame, since it gains
            // CoinDisappearData here.
            Entities.WithAll<PointerUpData>().WithNone<CoinAppearData, CoinDisappearData>()
                .ForEach((Entity entity, ref CoinData coinData) =>
                {
                    activeProfile.ProfileWallet.Coins += coinData.Value;
                    // The slot for the coin's building type is reset, so the next coin for that
                    // building starts from zero uncollected.
                    activeProfile.ProfileWallet.UncollectedCoins[(int) coinData.BuildingType] = 0;

                    PostUpdateCommands.AddComponent<CoinDisappearData>(entity);
                    
                    _metaMapResourcesPanel.UpdateLabels();
                    // Saving happens on every collected coin, not once per frame.
                    _profileProvider.SaveActiveProfile();
                    
                    //Play FX
                    var fxEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(fxEntity, new FxSpawnData
                    {
                        Type = FxType.CoinClick
                    });
                });
        }
    }
}
