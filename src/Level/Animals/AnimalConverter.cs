/*
 * Abstract ScriptableConverter base for animals that holds a serialized AnimalMovementSettingsData
 * field; its Convert override adds no components to the entity.
 */
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Level.Animals.Movement;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals
{
    public abstract class AnimalConverter : ScriptableConverter
    {
        [SerializeField]
        private AnimalMovementSettingsData _movementSettings;
        
        public override void Convert(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
        }
    }
}
