/*
 * During GameObject-to-entity conversion, reads the active profile and creates one spawn-request
 * entity per entry in the meta building levels. It also creates a coin spawn request for each
 * building that has uncollected coins. The loop index is used as the MetaBuilding enum value and
 * as the index into UncollectedCoins, so both arrays must follow enum order. UncollectedCoins must
 * be at least as long as MetaBuildingLevels.
 */
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap.MetaMap.Coin;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.MetaMap
{
    public class MetaBuildingsStartup : MonoBehaviour, IConvertGameObjectToEntity
    {
        [Inject] private ProfileProvider _profileProvider;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // Получаем данные профиля
            var activeProfile = _profileProvider.ActiveProfile;

            // для каждого типа здания из профиля, создаём сущность с данными о создании здания
            for (var i = 0; i < activeProfile.ProfileUpgrades.MetaBuildingLevels.Length; i++)
            {
                // The grade is read by integer position, and the same position is cast to
                // MetaBuilding below.
                var buildingGrade = activeProfile.ProfileUpgrades.MetaBuildingLevels.GetValue(i);
                var buildingEntity = dstManager.CreateEntity();
                dstManager.AddComponentData(buildingEntity, new MetaBuildingSpawnData()
                {
                    Type = (MetaBuilding) i,
                    Grade = buildingGrade
                });

                // the coins the building earned on the days played since the last visit
                if (activeProfile.ProfileWallet.UncollectedCoins[i] > 0)
                {
                    var coinEntity = dstManager.CreateEntity();
                    dstManager.AddComponentData(coinEntity, new CoinSpawnData
                    {
                        Type = (MetaBuilding) i,
                        CoinValue = activeProfile.ProfileWallet.UncollectedCoins[i]
                    });
                }
            }
        }
    }
}
