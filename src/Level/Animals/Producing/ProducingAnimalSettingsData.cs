/*
 * Per-animal tuning, set in the inspector and copied onto the entity as component data. Code reads
 * it through read-only properties.
 */
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Producing
{
  [System.Serializable]
  public struct ProducingAnimalSettingsData : IComponentData
  {
    [SerializeField] private float _idleTime;
    [SerializeField] private float _healthLossPerSecond;
    [SerializeField] private float _lowHealth;
    [SerializeField] private float _totalHealth;
    [SerializeField] private float _eatPerSecond;
    [SerializeField] private int _cyclesBeforeProduce;
    [SerializeField] private LevelGoods _producedGoods;
    [SerializeField] private int _frozenClicks;

    /// <summary>
    /// StateSystemIdle requests FindDestination once the summed Time.DeltaTime in the idle state
    /// exceeds this value.
    /// </summary>
    public float IdleTime => _idleTime;
    public float HealthLossPerSecond => _healthLossPerSecond;
    public float LowHealth => _lowHealth;
    /// <summary>
    /// The installer writes this as the starting CurrentHealth in AnimalHealthData.
    /// </summary>
    public float TotalHealth => _totalHealth;
    public float EatPerSecond => _eatPerSecond;
    public LevelGoods ProducedGoods => _producedGoods;
    public int CyclesBeforeProduce => _cyclesBeforeProduce;
    public int FrozenClicks => _frozenClicks;
  }
}
