/*
 * Holds meta-game economy data: building prices by type and grade, per-level animal prices and
 * incomes for four animal houses, and House-level tables for income modifiers and garden capacity.
 * An income combines the animal count, the per-animal income at that animal house's level and the
 * modifier for the main House level, all read from the given Profile. Building levels are cast to
 * int and used directly as array indices, so each array needs an entry for every level that can be
 * reached.
 */
using System;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Configs
{
    [Serializable]
    public class MetaConfig
    {
        [SerializeField]
        private EnumedArray<EnumedArray<MetaPrice, MetaBuildingGrade>, MetaBuilding> _buildingPrices;
        
        [Header("Animals Prices")]
        [SerializeField] private int[] _pigPrices;

        [SerializeField] private int[] _duckPrices;

        [SerializeField] private int[] _horsePrices;

        [SerializeField] private int[] _cowPrices;

        [Header("Incomes")]
        [SerializeField] private float[] _houseModifiers;

        [SerializeField] private int[] _gardenCapacities;

        [SerializeField] private int[] _pigIncomes;

        [SerializeField] private int[] _duckIncomes;

        [SerializeField] private int[] _horseIncomes;

        [SerializeField] private int[] _cowsIncomes;

        public float[] HouseModifiers => _houseModifiers;

        public int[] GardenCapacities => _gardenCapacities;
        
        /// <summary>
        /// Only the four animal houses have price arrays; any other building value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int[] GetAnimalPriceArray(MetaBuilding metaBuildingType)
        {
            switch (metaBuildingType)
            {
                case MetaBuilding.DuckHouse:
                    return _duckPrices;

                case MetaBuilding.PigHouse:
                    return _pigPrices;

                case MetaBuilding.CowHouse:
                    return _cowPrices;

                case MetaBuilding.HorseHouse:
                    return _horsePrices;

                default:
                    throw new ArgumentOutOfRangeException(nameof(metaBuildingType), metaBuildingType, null);
            }
        }

        public MetaPrice GetPrice(MetaBuilding metaBuildingType, MetaBuildingGrade metaBuildingGrade)
        {
            return _buildingPrices.GetValue(metaBuildingType).GetValue(metaBuildingGrade);
        }

        /// <summary>
        /// Capacity grows by five per building level and uses no table: level 3 gives 15, and level
        /// 0 gives 0.
        /// </summary>
        public int GetAnimalCapacity(int buildingLevel)
        {
            return buildingLevel * 5;
        }

        /// <summary>
        /// The main House level, not the garden's own level, selects the capacity entry.
        /// </summary>
        public int GetGardenCapacity(Profile profile)
        {
            return _gardenCapacities[(int) profile.ProfileUpgrades.MetaBuildingLevels.GetValue(MetaBuilding.House)];
        }

        /// <summary>
        /// House, Garden and any value ordered after HorseHouse give 0. Otherwise, 3 animals
        /// earning 4 each, with modifier 1.5 and dayTime 0.25, give 4.5, which Mathf.RoundToInt
        /// rounds to the even number 4.
        /// </summary>
        public int GetIncome(MetaBuilding buildingType, float dayTime, Profile profile)
        {
            if (buildingType == MetaBuilding.House || buildingType == MetaBuilding.Garden || buildingType > MetaBuilding.HorseHouse)
            {
                return 0;
            }

            return Mathf.RoundToInt(GetHouseIncome(profile, buildingType) *
                                    _houseModifiers[(int)profile.ProfileUpgrades.MetaBuildingLevels.GetValue(MetaBuilding.House)] *
                                    dayTime);
        }

        /// <summary>
        /// Animal count times per-animal income, with no House modifier or time factor applied yet.
        /// </summary>
        public int GetHouseIncome(Profile activeProfile, MetaBuilding buildingType)
        {
            return activeProfile.ProfileUpgrades.AnimalCounts.GetValue(buildingType) *
                   GetAnimalIncome(activeProfile, buildingType);
        }

        public int GetAnimalIncome(Profile activeProfile, MetaBuilding buildingType)
        {
            return GetIncomeArray(buildingType)[(int) activeProfile.ProfileUpgrades.MetaBuildingLevels.GetValue(buildingType)];
        }

        /// <summary>
        /// Mirrors GetAnimalPriceArray: any value other than the four animal houses throws.
        /// GetIncome filters out House and Garden before it gets here.
        /// </summary>
        public int[] GetIncomeArray(MetaBuilding buildingType)
        {
            switch (buildingType)
            {
                case MetaBuilding.DuckHouse:
                    return _duckIncomes;

                case MetaBuilding.PigHouse:
                    return _pigIncomes;

                case MetaBuilding.CowHouse:
                    return _cowsIncomes;

                case MetaBuilding.HorseHouse:
                    return _horseIncomes;

                default:
                    throw new ArgumentOutOfRangeException(nameof(buildingType), buildingType, null);
            }
        }
    }
}
