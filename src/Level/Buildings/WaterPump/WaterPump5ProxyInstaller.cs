/*
 * Installs rain timing on a pump entity: the serialized rain settings, a first target time drawn
 * between their minimum and maximum, and a zero current time.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Weather.Rain;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [CreateAssetMenu(menuName = "Level/Buildings/WaterPump5Installer", order = 2)]
    public class WaterPump5ProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField] private RainSettingsData _settings;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            dstManager.AddComponentData(entity, _settings);
            // Drawn once per installed entity, so pumps can start with different delays. With 5
            // and 10, the value falls within that span.
            dstManager.AddComponentData(entity, new RainTargetTimeData
            {
                Value = Random.Range(_settings.MinTimeBetweenGrassAppear, _settings.MaxTimeBetweenGrassAppear),
            });
            dstManager.AddComponent<RainCurrentTimeData>(entity);
        }
    }
}
