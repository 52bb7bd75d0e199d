/*
 * Fires each of the level's scheduled disasters once, as Zenject ticks it every frame after the
 * level has started. A disaster fires on the first tick where its TimeFromStart is no longer
 * greater than LevelTime. Cold freezes random producing animals, while any other kind spawns its
 * prefab at the configured position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Disasters;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace FarmFrenzy.Level
{
	public class LevelDisastersState : ITickable
	{
		private LevelState _levelState;
		private ILevelDescription _levelDescription;
		private LevelDisastersPrefabs _levelDisastersPrefabs;

		/// <summary>
		/// Holds the disasters already fired; it is checked on every tick so that none repeats.
		/// </summary>
		private readonly List<LevelDisasterSettings> _completedDisasters;

		public LevelDisastersState(ILevelDescription levelDescription, LevelState levelState, LevelDisastersPrefabs levelDisastersPrefabs)
		{
			_levelState = levelState;
			_levelDisastersPrefabs = levelDisastersPrefabs;
			_levelDescription = levelDescription;

			_completedDisasters = new List<LevelDisasterSettings>();
		}

		public void Tick()
		{
			if (!_levelState.Started)
			{
				return;
			}

			foreach (var levelDisaster in _levelDescription.LevelDisasters)
			{
				if (_completedDisasters.Contains(levelDisaster) || levelDisaster.TimeFromStart > _levelState.LevelTime)
				{
					continue;
				}
				
				SpawnDisaster(levelDisaster);
			}
		}

		private void SpawnDisaster(LevelDisasterSettings levelDisasterSettings)
		{
			// Recording the disaster before spawning marks it done even when Cold finds no animal
			// to freeze.
			_completedDisasters.Add(levelDisasterSettings);
			if (levelDisasterSettings.Disaster == LevelDisasters.Cold)
			{
				var producingAnimalFreezes = Object.FindObjectsOfType<AnimalFreeze>();
				// Ordering by fresh Guids shuffles the unfrozen animals. With FrozenAnimalsCount 3
				// and only 2 unfrozen animals, both are frozen and the loop stops.
				var notFrozenProducingAnimalFreezes = producingAnimalFreezes.Where(af => !af.Frozen).OrderBy(elem => Guid.NewGuid()).ToList();
				for (int i = 0; i < levelDisasterSettings.FrozenAnimalsCount; i++)
				{
					if (i >= notFrozenProducingAnimalFreezes.Count)
					{
						break;
					}

					notFrozenProducingAnimalFreezes[i].Freeze();
				}
				return;
			}
			
			Object.Instantiate(_levelDisastersPrefabs.GetPrefab(levelDisasterSettings.Disaster), levelDisasterSettings.Position, Quaternion.identity);
		}
	}
}
