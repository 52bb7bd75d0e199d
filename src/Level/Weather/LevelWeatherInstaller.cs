/*
 * Zenject installer asset that binds the inspector-set grass weather settings and rain settings
 * into the container, so other code can inject them by type.
 */
using FarmFrenzy.Core.Level;
using FarmFrenzy.Level.Weather.Rain;
using GameOn.EnumedArray;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Weather
{
    [CreateAssetMenu(fileName = "LevelWeatherInstaller", menuName = "Installers/LevelWeatherInstaller")]
    public class LevelWeatherInstaller : ScriptableObjectInstaller<LevelWeatherInstaller>
    {
        [SerializeField]
        private WeatherGrassSettings _weatherGrassSettings;
        [SerializeField]
        private RainSettingsData _rainSettingsData;
        
        /// <summary>
        /// RainSettingsData is a struct, so the bound instance is a copy of the serialized value.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(_weatherGrassSettings);
            Container.BindInstance(_rainSettingsData);
        }
    }
}
