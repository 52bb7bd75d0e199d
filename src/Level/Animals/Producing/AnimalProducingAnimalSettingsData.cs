/*
 * Serializable per-animal setting that pairs a LevelAnimal kind with a Disappear flag.
 */
using System;
using FarmFrenzy.Core.Level.Animals;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    [Serializable]
    public struct AnimalProducingAnimalSettingsData : IComponentData
    {
        public LevelAnimal Animal;
        public bool Disappear;
    }
}
