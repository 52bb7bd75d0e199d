using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common
{
    public class GameObjectEntityProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        public Entity GameObjectEntity { get; private set; }

        protected EntityManager EntityManager { get; private set; }

        public virtual void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            GameObjectEntity = entity;
            EntityManager = dstManager;
        }
    }
}
