/*
 * During proxy installation, copies the inspector-configured WarehouseCapacityData onto the
 * warehouse entity unchanged, with no other setup.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public class WarehouseProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField] private WarehouseCapacityData _warehouseCapacity;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        { 
            dstManager.AddComponentData(entity, _warehouseCapacity);
        }
    }
}
