/*
 * Turns an animal GameObject into a producing-animal entity. It adds highlight and pointer
 * components, then seeds health, settings, idle state and a pending FindDestination transition.
 * Last, it points the child bear trigger handler at this entity and manager.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.LevelUI.RendererHighlight;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Producing
{
  [CreateAssetMenu(menuName = "Level/Animals/ProducingAnimalConverter", order = 1)]
  public class ProducingAnimalProxyInstaller : ScriptableProxyInstaller
  {
    [SerializeField] private ProducingAnimalSettingsData _productingAnimalSettings;

    public override void Install(GameObject gameObject,
      Entity entity,
      EntityManager dstManager,
      GameObjectConversionSystem conversionSystem)
    {
      gameObject.AddComponent<RendererHighlightProxy>().Convert(entity, dstManager, conversionSystem);
      gameObject.AddComponent<PointerColliderProxy>();

      gameObject.GetComponent<Collider>().enabled = false;

      dstManager.AddComponent<AnimalIdleStateData>(entity);
      dstManager.AddComponent<AnimalProduceCyclesData>(entity);
      dstManager.AddComponentData(entity, new AnimalHealthData { CurrentHealth = _productingAnimalSettings.TotalHealth });

      dstManager.AddComponentData(entity, _productingAnimalSettings);
      // Starting in Idle with FindDestination queued means the first transition clears
      // AnimalIdleStateData and adds fresh walk target data.
      dstManager.AddComponentData(entity, new ProducingAnimalStateData { State = ProducingAnimalState.Idle });
      dstManager.AddComponentData(entity,
        new ProducingAnimalTransitionData { State = ProducingAnimalState.FindDestination });
      dstManager.AddComponentData(entity,
        new AnimalCanProduceGoodData { ProduceTime = Random.Range(0f, 1f) });

      // GetComponentInChildren also searches this object itself. If no handler is found, the next
      // line throws.
      var bearTriggerHandler = gameObject.GetComponentInChildren<BearTriggerHandler>();
      bearTriggerHandler.EntityManager = dstManager;
      bearTriggerHandler.AnimalEntity = entity;
    }
  }
}
