/*
 * Prepares a goods GameObject during conversion. It makes the object clickable and ensures a
 * highlight proxy exists. It also gives the entity gather timing and lifetime components and
 * connects a child bear trigger handler to this entity.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.LevelUI.RendererHighlight;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [CreateAssetMenu(menuName = "Level/Goods/Goods Proxy Installer")]
    public class GoodsProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField]
        private GoodsTimeToGatherData _timeToGather;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            gameObject.AddComponent<PointerColliderProxy>();
            // An existing highlight proxy is left untouched, and only a newly added one is
            // converted here.
            if (gameObject.GetComponent<RendererHighlightProxy>() == null)
            {
                RendererHighlightProxy rendererHighlightProxy = gameObject.AddComponent<RendererHighlightProxy>();
                rendererHighlightProxy.Convert(entity, dstManager, conversionSystem);
            }

            // The same serialized timing values are copied onto every entity this installer
            // processes.
            dstManager.AddComponentData(entity, _timeToGather);
            // Lifetime starts at its default value, and GoodsTimeToGatherSystem accumulates it
            // each frame.
            dstManager.AddComponent<GoodsLifetimeData>(entity);

            // The prefab is expected to hold a BearTriggerHandler somewhere in its hierarchy, and
            // it receives the entity manager and this goods entity.
            BearTriggerHandler bearTriggerHandler = gameObject.GetComponentInChildren<BearTriggerHandler>();
            bearTriggerHandler.EntityManager = dstManager;
            bearTriggerHandler.AnimalEntity = entity;
        }
    }
}
