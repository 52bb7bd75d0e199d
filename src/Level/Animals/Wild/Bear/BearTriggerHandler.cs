/*
 * Sits on an animal's GameObject and flags that animal's entity with BearTriggeredData when a
 * collider tagged "Bear" enters its trigger. The entity and manager setters must be called first,
 * since the handler has no other way to find the entity.
 */
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    using Unity.Entities;
    
    public class BearTriggerHandler : MonoBehaviour
    {
        private const string BearTag = "Bear";

        private EntityManager _entityManager;
        private Entity _animalEntity;
        
        public Entity AnimalEntity
        {
            set => _animalEntity = value;
        }
        
        public EntityManager EntityManager
        {
            set => _entityManager = value;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Ignores triggers until the EntityManager setter has supplied a manager.
            if (_entityManager == null)
            {
                return;
            }
            
            if (other.CompareTag(BearTag) == false)
            {
                return;
            }
            
            // Several contacts can happen before any system reacts; the check keeps the tag from
            // being added twice, which would throw.
            if (_entityManager.HasComponent<BearTriggeredData>(_animalEntity) == false)
            {
                _entityManager.AddComponent<BearTriggeredData>(_animalEntity);
            }
        }
    }
}
