using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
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
                var value = activeProfile.ProfileUpgrades.MetaBuildingLevels.GetValue(i);
                var entity1 = dstManager.CreateEntity();
                dstManager.AddComponentData(entity1, new MetaBuildingSpawnData()
                {
                    Type = (MetaBuilding) i,
                    Grade = i > 5 ? MetaBuildingGrade.Default : MetaBuildingGrade.Prestige
                });
            }
        }
    }
}
