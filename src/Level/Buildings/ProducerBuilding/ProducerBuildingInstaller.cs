/*
 * Authoring asset that turns a producer building GameObject into an entity. It adds pointer and
 * highlight proxies, full health, an initial state with a pending transition, the settings
 * component, a production counter and the cost buffer. The idle, work, health and speed systems
 * all consume these components.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.LevelUI.RendererHighlight;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [CreateAssetMenu(menuName = "Level/Buildings/ProducerBuildingInstaller", order = 2)]
    public class ProducerBuildingInstaller : ScriptableProxyInstaller
    {
        [SerializeField] private ProducerBuildingSettingsData _settings;
        [SerializeField] private GoodsWithCount[] _productionCost;
        
        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem)
        {
            gameObject.AddComponent<PointerColliderProxy>();

            // The highlight proxy is added and converted only when the prefab lacks one, so a
            // building never gets two highlight proxies.
            if (gameObject.GetComponent<RendererHighlightProxy>() == null)
            {
                gameObject.AddComponent<RendererHighlightProxy>().Convert(entity, dstManager, conversionSystem);
            }
            
            // Buildings start at full health, taken from the same settings that are attached
            // below.
            dstManager.AddComponentData(entity, new ProducerBuildingHealthData()
            {
                CurrentHealth = _settings.TotalHealth
            });
            
            // The state starts as None, and the pending transition data requests Idle, so the
            // building enters Idle through the transition data rather than being placed there
            // directly.
            dstManager.AddComponentData(entity, new ProducerBuildingStateData()
            {
                State = ProducerBuildingState.None,
            });

            dstManager.AddComponentData(entity, new ProducerBuildingTransitionData()
            {
                State = ProducerBuildingState.Idle
            });

            dstManager.AddComponentData(entity, _settings);
            dstManager.AddComponent<ProducerBuildingCurrentProductionCountData>(entity);

            // Each serialized cost entry becomes one buffer element. An empty cost array leaves
            // the buffer empty, and the idle system then treats every production run as
            // affordable.
            var goodsWithCostBuffer = dstManager.AddBuffer<GoodsWithCount>(entity);
            foreach (var goodsCost in _productionCost)
            {
                goodsWithCostBuffer.Add(goodsCost);
            }
        }
    }
}
