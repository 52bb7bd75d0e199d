/*
 * Read-only contract for one level's data: its name, money, time parameters, goals, weather,
 * animal and slot settings keyed by enum, plane delivery goods and disasters. The collections are
 * exposed as IEnumerable, so callers get enumeration only.
 */
using System.Collections.Generic;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Level.Goods;
using GameOn.EnumedArray;

namespace FarmFrenzy.Core.Level
{
    public interface ILevelDescription
    {
        public string LevelName { get; }
        public int Money { get; }
        public LevelTimeParameters LevelTimeParameters { get; }
        public IEnumerable<LevelGoalDescription> LevelGoals { get; }
        public LevelWeather LevelWeather { get; }

        /// <summary>
        /// The EnumedArray type parameters pair each settings type with an enum key, LevelAnimal
        /// for animals and LevelBuildingSlot for slots.
        /// </summary>
        public EnumedArray<LevelAnimalSettings, LevelAnimal> AnimalsSettings { get; }
        public EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot> SlotsSettings { get; }
        public IEnumerable<LevelGoods> PlaneDeliveryGoods { get; }

        public IEnumerable<LevelDisasterSettings> LevelDisasters { get; }
    }
}
