/*
 * Turns clicks on grass fields into grass spawn requests paid for with level water. Nothing
 * happens before the level starts or while the water pump slot is at Grade5. The water level is
 * read once, each clicked field plants up to its per-click count from the remainder and emits
 * GrassSpawnData entities for GrassSpawnSystem plus a water-drops effect, and the total used is
 * consumed once at the end. With no water a click only shows the not-allowed effect.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Weather;
using Unity.Entities;
using Unity.Mathematics;
using Zenject;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public class GrassFieldSystem : ComponentSystem
    { 
        private EntityQuery _query;
        private LevelWaterState _levelWaterState;
        private WeatherGrassSettings _weatherGrassSettings;
        private LevelState _levelState;
        private LevelBuildingsState _levelBuildingsState;

        protected override void OnCreate()
        {
            base.OnCreate();
            _query = GetEntityQuery(ComponentType.ReadOnly<GrassFieldData>(), ComponentType.ReadOnly<PointerUpData>());
        }

        /// <summary>
        /// Zenject fills these before the first update; OnUpdate reads _levelState and
        /// _levelBuildingsState without checks, so injection has to have happened.
        /// </summary>
        [Inject]
        public void Init(LevelWaterState levelWaterState, 
            WeatherGrassSettings weatherGrassSettings, 
            LevelState levelState,
            LevelBuildingsState levelBuildingsState)
        {
            _weatherGrassSettings = weatherGrassSettings;
            _levelWaterState = levelWaterState;
            _levelState = levelState;
            _levelBuildingsState = levelBuildingsState;
        }
        
        protected override void OnUpdate()
        {
            if (_levelState.Started == false)
            {
                return;
            }

            // At this pump grade the system returns early: clicks produce no grass, no effects and
            // no water use.
            if (_levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WaterPumpSlot] == LevelBuildingGrade.Grade5)
            {
                return;
            }
            
            var waterLevel = _levelWaterState.GetWaterLevel();
            // waterLevel is a local copy decreased per field, so fields clicked in the same frame
            // share one budget: with 5 water and 3 per click, two fields plant 3 and 2 and consume
            // 5.
            int consumedWater = 0;
            Entities.With(_query).ForEach((Entity entity,
                ref GrassFieldData grassFieldData,
                ref PointerUpData pointerUpData) =>
            {
                // Fires once the shared budget is spent, including for a later field in the same
                // frame after earlier ones used it up.
                if (waterLevel == 0)
                {
                    var fxEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(fxEntity,
                        new FxSpawnData() {Type = FxType.ActionNotAllowed});
                    return;
                }
                
                // Never plants more than the remaining water; with 2 water and 3 per click, two
                // tufts appear.
                var grassCount = math.min(waterLevel, grassFieldData.GrassCountPerClick);
                for (int i = 0; i < grassCount; i++)
                {
                    // Random offset up to GrassPositionRadius in any direction from the hit; only
                    // x and z are kept.
                    var position = pointerUpData.Hit.point + UnityEngine.Random.insideUnitSphere * grassFieldData.GrassPositionRadius;
                    // Height is fixed at -2 whatever the hit point's y was.
                    position = new UnityEngine.Vector3(position.x, -2f, position.z);
                    var grassHealth = UnityEngine.Random.Range(_weatherGrassSettings.GrassHealthMin,
                        _weatherGrassSettings.GrassHealthMax);
                    
                    var grassEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(grassEntity, new GrassSpawnData
                    {
                        Position = position,
                        GrassHealth = grassHealth
                    });
                }
                
                // One water-drops effect per clicked field, placed 5 units above the hit point,
                // not one per tuft.
                var waterDropsFxEntity = PostUpdateCommands.CreateEntity();
                var dropPosition = pointerUpData.Hit.point;
                dropPosition.y += 5;
                PostUpdateCommands.AddComponent(waterDropsFxEntity,
                    new FxSpawnData() {TransformData = new FarmFrenzy.Common.TransformData(dropPosition), Type = FxType.WaterDrops});

                waterLevel -= grassCount;
                consumedWater += grassCount;
            });

            // Called once per update with the summed total, which is zero when no field was
            // clicked or no water was left.
            _levelWaterState.ConsumeWater(consumedWater);
        }
    }
}
