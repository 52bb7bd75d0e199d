/*
 * Inspector-filled asset holding everything that configures one level: starting money, timing and
 * rewards, goals, weather, per-animal and per-slot settings, plane deliveries and disasters. Its
 * fields are exposed read-only, mostly as IEnumerable views over the serialized arrays, and
 * LevelsList keeps an ordered array of these assets that maps them to level indices.
 */
using System.Collections.Generic;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Core.Meta;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Core/Level Description")]
    public class ScriptableLevelDescription : ScriptableObject, ILevelDescription
    {
        /// <summary>
        /// Building-and-grade suggestions; unlike the other collections, it is returned as the
        /// array itself.
        /// </summary>
        [SerializeField] private LevelRecommendation[] _recommendations;
        [SerializeField] private int _money;
        [SerializeField] private LevelTimeParameters _levelTimeParameters;
        [SerializeField] private LevelGoalDescription[] _levelGoals;
        [SerializeField] private LevelWeather _levelWeather;
        [SerializeField] private EnumedArray<LevelAnimalSettings, LevelAnimal> _animalsSettings;
        [SerializeField] private EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot> _slotsSettings;
        [SerializeField] private LevelGoods[] _planeDeliveryGoods;
        [SerializeField] private LevelDisasterSettings[] _disasters;

        public LevelRecommendation[] Recommendations => _recommendations;

        /// <summary>
        /// The level name is the asset's own object name, so renaming the asset changes it.
        /// </summary>
        public string LevelName => name;
        public int Money => _money;
        public LevelTimeParameters LevelTimeParameters => _levelTimeParameters;
        public IEnumerable<LevelGoalDescription> LevelGoals => _levelGoals;
        public LevelWeather LevelWeather => _levelWeather;
        public EnumedArray<LevelAnimalSettings, LevelAnimal> AnimalsSettings => _animalsSettings;
        public EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot> SlotsSettings => _slotsSettings;
        public IEnumerable<LevelGoods> PlaneDeliveryGoods => _planeDeliveryGoods;
        public IEnumerable<LevelDisasterSettings> LevelDisasters => _disasters;
    }
}
