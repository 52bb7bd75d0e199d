/*
 * Converts a spawned meta building GameObject into an entity with its appear settings and a fresh
 * appear timer.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public class MetaBuildingProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        public MetaProducerBuildingAppearSettingsData AppearSettingsData;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            dstManager.AddComponentData(entity, AppearSettingsData);
            // The default-valued appear data starts its timer at zero for
            // MetaBuildingAppearSystem.
            dstManager.AddComponent<MetaBuildingAppearData>(entity);
        }
    }
}
