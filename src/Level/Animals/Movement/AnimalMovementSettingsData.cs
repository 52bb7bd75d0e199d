/*
 * Inspector-serialized animal speeds. Slow and fast are picked by movement type, and the base
 * speed normalizes the animator speed.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Movement
{
  [Serializable]
  public struct AnimalMovementSettingsData : IComponentData
  {
    [SerializeField] private float _baseSpeed;
    [SerializeField] private float _slowSpeed;
    [SerializeField] private float _fastSpeed;
    public float BaseSpeed => _baseSpeed;
    public float SlowSpeed => _slowSpeed;
    public float FastSpeed => _fastSpeed;
  }
}
