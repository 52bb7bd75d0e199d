/*
 * Converts a spawned coin GameObject into an entity that carries its value, animation settings and
 * a fresh appear timer.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public class CoinProxy : MonoBehaviour, IConvertGameObjectToEntity
    {
        public CoinData CoinData;
        public CoinAppearSettingsData AppearSettingsData;
        
        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            dstManager.AddComponentData(entity, AppearSettingsData);
            dstManager.AddComponentData(entity, CoinData);
            // The appear data is added with default values, so its timer starts at zero and
            // CoinAppearSystem begins the grow animation.
            dstManager.AddComponent<CoinAppearData>(entity);
        }
    }
}
