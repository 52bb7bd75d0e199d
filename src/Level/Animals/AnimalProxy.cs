/*
 * Links an animal GameObject to its entity. Init stores the LevelAnimal type and Convert writes it
 * as LevelAnimalTypeData after the base conversion, so Init must run before conversion or the
 * default enum value is written. The two callbacks play the hungry sound and tag the entity with
 * AnimalDieCompleteData when the death animation ends.
 */
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals   
{
    public class AnimalProxy : GameObjectEntityProxy
    {
        [SerializeField]
        private AudioSource _hungryAudio;

        private LevelAnimal _animalType;

        public void Init(LevelAnimal animalType)
        {
            _animalType = animalType;
        }

        public override void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            base.Convert(entity, dstManager, conversionSystem);
            dstManager.AddComponentData(entity, new LevelAnimalTypeData {Value = _animalType});
        }

        public void PlayHungryAudio()
        {
            _hungryAudio.Play();
        }

        public void DieAnimationComplete()
        {
            EntityManager.AddComponent<AnimalDieCompleteData>(GameObjectEntity);
        }
    }   
}
