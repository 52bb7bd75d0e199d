/*
 * Creates grass entities from GrassSpawnData requests. Init converts every grass prefab once into
 * an entity prefab in the default world; OnUpdate instantiates a random one per request at the
 * requested position, with an easing that grows its scale from zero and health components whose
 * loss rate depends on the level's weather, then destroys the request. Init must run before the
 * first update, since the prefab array is built there.
 */
using System.Linq;
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Level.Weather;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using Zenject;
using EasingFunction = FarmFrenzy.Common.EasingFunction;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    public class GrassSpawnSystem : ComponentSystem
    {
        private ILevelDescription _levelDescription;
        private WeatherGrassSettings _weatherGrassSettings;
        private Entity[] _grassEntities;

        [Inject]
        public void Init(LevelGrassPrefabs levelGrassPrefabs, WeatherGrassSettings weatherGrassSettings, ILevelDescription levelDescription)
        {
            _levelDescription = levelDescription;
            _weatherGrassSettings = weatherGrassSettings;
            // Conversion happens once here, so later spawns only instantiate the converted entity
            // prefabs instead of converting GameObjects each time.
            var settings = GameObjectConversionSettings.FromWorld(World.DefaultGameObjectInjectionWorld, null);
            _grassEntities = levelGrassPrefabs.GrassPrefabs
                .Select(go =>
                    GameObjectConversionUtility.ConvertGameObjectHierarchy(go, settings)).ToArray();
        }

        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, ref GrassSpawnData grassSpawnData) =>
            {
                // The per-second loss is looked up by the level's weather; one request creates one
                // grass entity.
                CreateGrass(_weatherGrassSettings.GrassAppearTime,
                    _weatherGrassSettings.GrassAppearEasing,
                    grassSpawnData.Position,
                    grassSpawnData.GrassHealth,
                    _weatherGrassSettings.GrassHealthLossPerSecond.GetValue(_levelDescription.LevelWeather));
                PostUpdateCommands.DestroyEntity(entity);
            });
        }

        private void CreateGrass(float appearTime,
            EasingFunction.Ease appearEasing,
             float3 position,
            float grassHealth,
            float grassHealthLossPerSecond)
        {
            // Random.Range with ints excludes the upper bound, so any index is valid, but at least
            // one grass prefab is required. SetComponent on Translation relies on the converted
            // prefab already having that component.
            var grassEntity = PostUpdateCommands.Instantiate(_grassEntities[UnityEngine.Random.Range(0, _grassEntities.Length)]);
            PostUpdateCommands.SetComponent(grassEntity, new Translation {Value = position});
            PostUpdateCommands.AddComponent(grassEntity, new EasingSettingsData
            {
                TotalTime = appearTime,
                Function = appearEasing,
                StartValue = 0f,
                EndValue = grassHealth
            });
            // While this component is present GrassHealthSystem skips the entity, so health loss
            // starts only after the appear easing is done.
            PostUpdateCommands.AddComponent(grassEntity, new EasingProgressData());
            PostUpdateCommands.AddComponent(grassEntity, new EasingTransformScaleData());
            // Starts invisible; the easing settings above grow the scale from 0 towards EndValue
            // over TotalTime.
            PostUpdateCommands.AddComponent(grassEntity, new Scale {Value = 0f});
            // TotalHealth and CurrentValue start equal, so GrassHealthSystem's first scale is 1.
            PostUpdateCommands.AddComponent(grassEntity, new GrassSettingsData
            {
                TotalHealth = grassHealth,
                HealthLossRate = grassHealthLossPerSecond
            });
            PostUpdateCommands.AddComponent(grassEntity, new GrassHealthData
            {
                CurrentValue = grassHealth
            });
        }
    }
}
