/*
 * Installer that adds a PointerColliderProxy so the field can receive pointer input and copies
 * GrassFieldData onto its entity, which GrassFieldSystem queries together with PointerUpData.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    [CreateAssetMenu(menuName = "Level/Buildings/GrassFieldInstaller")]
    public class GrassFieldProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField]
        private GrassFieldData _grassFieldData;
        
        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            gameObject.AddComponent<PointerColliderProxy>();
            dstManager.AddComponentData(entity, _grassFieldData);
        }
    }
}
