/*
 * Handles taps on a pump that is not working. An empty pump restarts if the player can pay;
 * otherwise a not-allowed effect is spawned. Taps on a pump that still holds water are ignored.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.FX;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(WaterPumpSystemGroup))]
    public class StateSystemIdle : ComponentSystem
    {
        [Inject] private LevelState _levelState;

        private EntityQuery _query;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Excluding the work tag keeps a tap during a running cycle from charging the player
            // again.
            _query = GetEntityQuery(
                ComponentType.Exclude<WaterPumpWorkStateData>(),
                ComponentType.ReadOnly<WaterPumpSettingsData>(),
                ComponentType.ReadOnly<PointerUpData>());
            
        }

        protected override void OnUpdate()
        {
            Entities.With(_query).ForEach((Entity entity, ref WaterPumpSettingsData waterPumpSettingsData,
                ref WaterPumpWaterLevelData waterPumpWaterLevelData) =>
            {
                if (waterPumpWaterLevelData.Value > 0) 
                    return;

                // For example, with a price of 10 and enough money, Work is queued. If
                // TrySpendMoney returns false, the code falls through to the effect below.
                if (_levelState.TrySpendMoney(waterPumpSettingsData.Price))
                {
                    PostUpdateCommands.AddComponent(entity, new WaterPumpTransitionData
                    {
                        State = WaterPumpState.Work,
                    });
                    return;
                }

                // The effect request is its own entity carrying FxSpawnData.
                var fx = PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(fx, new FxSpawnData
                {
                    Type = FxType.ActionNotAllowed,
                });
            });
        }
    }
}
