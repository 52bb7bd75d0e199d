/*
 * Serialized, per-building tuning values that are copied onto the entity as a component. The
 * health, speed-effect and idle-state systems read these values each frame.
 */
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [System.Serializable]
    public struct ProducerBuildingSettingsData : IComponentData
    {
        /// <summary>
        /// The maximum number of production runs the idle system attempts per click. Each run pays
        /// the full cost once.
        /// </summary>
        [SerializeField] private int _goodsCount;
        [SerializeField] private LevelGoods _goodsType;
        [SerializeField] private float _workTime;
        /// <summary>
        /// Added to the work timer on each click that does not break the building.
        /// </summary>
        [SerializeField] private float _workBonusTimePerClick;
        [SerializeField] private float _totalHealth;
        [SerializeField] private float _healthRestorePerSecond;
        /// <summary>
        /// Subtracted from current health on every click while the building is working.
        /// </summary>
        [SerializeField] private float _healthLossPerClick;
        /// <summary>
        /// Starting value of the speed effect after a click. The effect fades down to 1 before it
        /// is removed.
        /// </summary>
        [SerializeField] private float _speedEffectModifier;
        /// <summary>
        /// Rate at which the speed effect drops, in units per second.
        /// </summary>
        [SerializeField] private float _speedEffectFadePerSecond;
        [SerializeField] private float _breakTime;

        public float WorkTime => _workTime;
        public int GoodsCount => _goodsCount;
        public LevelGoods GoodsType => _goodsType;
        public float TotalHealth => _totalHealth;
        public float HealthRestorePerSecond => _healthRestorePerSecond;
        public float WorkBonusTimePerClick => _workBonusTimePerClick;
        public float HealthLossPerClick => _healthLossPerClick;
        public float SpeedEffectModifier => _speedEffectModifier;
        public float SpeedEffectFadePerSecond => _speedEffectFadePerSecond;
        public float BreakTime => _breakTime;
    }
}
