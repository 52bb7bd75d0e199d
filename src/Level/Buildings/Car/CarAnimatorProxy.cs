/*
 * Keeps the car's entity and entity manager from conversion, so that a later call can tag that
 * entity when its arrive animation ends.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Car
{
    public class CarAnimatorProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        private Entity _carEntity;
        private EntityManager _entityManager;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            _carEntity = entity;
            _entityManager = dstManager;
        }

        /// <summary>
        /// Needs Convert to have run first. Without it, the entity and the manager are still
        /// default values.
        /// </summary>
        public void ArriveAnimationComplete()
        {
            _entityManager.AddComponent<CarArriveAnimationEndData>(_carEntity);
        }
    }
}
