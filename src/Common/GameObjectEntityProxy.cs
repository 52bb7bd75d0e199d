/*
 * During GameObject-to-entity conversion, it keeps the new entity and its EntityManager for
 * subclasses and lets each of its ScriptableProxyInstallers install onto that entity, in array
 * order.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common
{
    public class GameObjectEntityProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        /// <summary>
        /// Starts empty, so with nothing set, Convert only records the entity and manager.
        /// </summary>
        [SerializeField] private ScriptableProxyInstaller[] _proxyInstallers = new ScriptableProxyInstaller[0];

        public Entity GameObjectEntity { get; private set; }

        protected EntityManager EntityManager { get; private set; }

        public virtual void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            GameObjectEntity = entity;
            EntityManager = dstManager;

            foreach (var proxyInstaller in _proxyInstallers)
            {
                proxyInstaller.Install(gameObject, entity, dstManager, conversionSystem);
            }
        }
    }
}
