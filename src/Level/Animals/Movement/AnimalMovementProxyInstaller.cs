/*
 * Asset-configured installer that gives a converted animal entity its movement settings and an
 * initial slow movement request, which SetAnimalMovementTypeSystem applies and then removes.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Movement
{
  [CreateAssetMenu(menuName = "Level/Animals/AnimalMovementInstaller", order = 0)]
  public class AnimalMovementProxyInstaller : ScriptableProxyInstaller
  {
    [SerializeField] private AnimalMovementSettingsData _movementSettings;

    public override void Install(GameObject gameObject,
      Entity entity,
      EntityManager dstManager,
      GameObjectConversionSystem conversionSystem)
    {
      dstManager.AddComponentData(entity, _movementSettings);
      // A modifier of 1 leaves the slow speed unscaled.
      dstManager.AddComponentData(entity, new SetAnimalMovementData { MovementType = AnimalMovementType.Slow, MovementModifier = 1f});
    }
  }
}
