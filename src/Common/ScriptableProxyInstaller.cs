/*
 * Abstract asset whose subclasses add components to an entity during conversion, given the source
 * game object and the destination EntityManager.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common
{
    public abstract class ScriptableProxyInstaller : ScriptableObject
    {
        public abstract void Install(GameObject gameObject, Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem);
    }
}
