/*
 * Zenject installer asset that registers the three price tables set in the inspector, so any class
 * that asks the container for one of these types receives this asset's object.
 */
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.WarehouseBox;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Core.Level
{
    [CreateAssetMenu(fileName = "LevelPricesInstaller", menuName = "Installers/LevelPricesInstaller")]
    public class LevelPricesInstaller : ScriptableObjectInstaller<LevelPricesInstaller>
    {
        [SerializeField] private LevelAnimalsPrices _levelAnimalsPrices;
        [SerializeField] private LevelBuildingsPrices _levelBuildingsPrices;
        [SerializeField] private LevelWarehouseBoxesPrices _levelWarehouseBoxesPrices;

        /// <summary>
        /// Each table is bound by its own type, so the order of these three calls does not matter.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(_levelAnimalsPrices);
            Container.BindInstance(_levelWarehouseBoxesPrices);
            Container.BindInstance(_levelBuildingsPrices);
        }
    }
}
