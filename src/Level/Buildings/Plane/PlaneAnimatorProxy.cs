/*
 * Links a plane GameObject to its converted entity. Convert stores the entity and its manager, and
 * ArriveAnimationComplete later adds PlaneArriveAnimationEndData to that entity, so Convert must
 * run first.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Plane
{
    public class PlaneAnimatorProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        private Entity _planeEntity;
        private EntityManager _entityManager;
        
        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            _planeEntity = entity;
            _entityManager = dstManager;
        }

        public void ArriveAnimationComplete()
        {
            _entityManager.AddComponent<PlaneArriveAnimationEndData>(_planeEntity);
        }
    }
}
