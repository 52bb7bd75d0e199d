/*
 * Sets up a water pump at conversion. It adds pointer and highlight proxies to the GameObject,
 * then gives the entity an Idle state, a full water level and its settings.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.LevelUI.RendererHighlight;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [CreateAssetMenu(menuName = "Level/Buildings/WaterPumpInstaller", order = 1)]
    public class WaterPumpProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField] private WaterPumpSettingsData _settings;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            gameObject.AddComponent<PointerColliderProxy>();

            // Added only when missing. It is converted here against the same entity and manager
            // because it is created during this install.
            if (gameObject.GetComponent<RendererHighlightProxy>() == null)
            {
                var rendererHighlightProxy = gameObject.AddComponent<RendererHighlightProxy>();
                rendererHighlightProxy.Convert(entity, dstManager, conversionSystem);
            }

            dstManager.AddComponentData(entity, new WaterPumpStateData
            {
                State = WaterPumpState.Idle,
            });

            // Because the pump starts full, StateSystemIdle ignores taps until the water is used.
            dstManager.AddComponentData(entity, new WaterPumpWaterLevelData
            {
                Value = _settings.Capacity,
            });

            dstManager.AddComponentData(entity, _settings);
        }
    }
}
