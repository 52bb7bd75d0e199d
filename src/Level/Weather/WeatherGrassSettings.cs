/*
 * Inspector-set grass tuning: health bounds, the duration and easing of grass appearing, and a
 * health loss rate for each weather type.
 */
using static FarmFrenzy.Common.EasingFunction;
using FarmFrenzy.Core.Level;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Weather
{
    [System.Serializable]
    public class WeatherGrassSettings
    {
        [SerializeField]
        private float _grassHealthMax;
        [SerializeField]
        private float _grassHealthMin;
        [SerializeField]
        private float _grassAppearTime;
        [SerializeField]
        private Ease _grassAppearEasing;
        /// <summary>
        /// Holds one loss rate per LevelWeather value, so each weather type can drain grass at its
        /// own speed.
        /// </summary>
        [SerializeField]
        private EnumedArray<float, LevelWeather> _grassHealthLossPerSecond;

        public float GrassHealthMax => _grassHealthMax;

        public float GrassHealthMin => _grassHealthMin;

        public float GrassAppearTime => _grassAppearTime;

        public Ease GrassAppearEasing => _grassAppearEasing;

        public EnumedArray<float, LevelWeather> GrassHealthLossPerSecond => _grassHealthLossPerSecond;
    }
}
