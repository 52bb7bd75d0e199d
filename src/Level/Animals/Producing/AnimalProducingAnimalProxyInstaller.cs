/*
 * An asset that adds the settings configured in the inspector to an animal's entity at conversion.
 * Each entity receives its own copy of the struct value.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Producing
{
    [CreateAssetMenu(menuName = "Level/Animals/" + nameof(AnimalProducingAnimalProxyInstaller), order = 2)]
    public class AnimalProducingAnimalProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField] private AnimalProducingAnimalSettingsData _settings;
        
        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            dstManager.AddComponentData(entity, _settings);
        }
    }
}
