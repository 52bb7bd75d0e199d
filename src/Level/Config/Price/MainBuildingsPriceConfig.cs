/*
 * Config asset for the main buildings: an integer water pump work price, which is exposed as a
 * property, and float fields suffixed 2 and 3 for the water pump, car, plane and storage.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.Level.Config.Price
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Price/Main Buildings", order = 0)]
    public class MainBuildingsPriceConfig : BaseScriptableConfig<MainBuildingsPriceConfig>
    {
        [SerializeField]
        private int _waterPumpWorkPrice;
        
        /// <summary>
        /// Header applies to the field it decorates, so the work price above appears outside any
        /// group in the inspector.
        /// </summary>
        [Header("Water Pump")]
        [SerializeField]
        private float _waterPump2;
        [SerializeField]
        private float _waterPump3;

        [Header("Car")]
        [SerializeField]
        private float _car2;
        [SerializeField]
        private float _car3;
        [Header("Plane")]
        [SerializeField]
        private float _plane2;
        [SerializeField]
        private float _plane3;
        [Header("Storage")]
        [SerializeField]
        private float _storage2;
        [SerializeField]
        private float _storage3;

        public int WaterPumpWorkPrice => _waterPumpWorkPrice;
    }
}
