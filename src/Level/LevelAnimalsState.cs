/*
 * Tracks how many animals of each kind are on the level and spawns or removes their scene objects.
 * The constructor seeds each kind with its configured initial count through the same AddAnimals
 * path that later purchases use. RemoveAnimal undoes one animal by lowering its count and
 * destroying both its GameObject and its ECS entity.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level
{
	public class LevelAnimalsState
	{
		private readonly LevelAnimalsPrefabs _levelAnimalsPrefabs;
		private readonly World _levelWorld;
		
		/// <summary>
		/// One counter per LevelAnimal value, indexed by the enum's integer value.
		/// </summary>
		private readonly int[] _levelAnimalsCount;
		
		public LevelAnimalsState(World levelWorld, LevelAnimalsPrefabs levelAnimalsPrefabs, ILevelDescription levelDescription)
		{
			_levelWorld = levelWorld;
			_levelAnimalsPrefabs = levelAnimalsPrefabs;
			_levelAnimalsCount = new int[Enum.GetValues(typeof(LevelAnimal)).Length];
			// Settings index i is read as the LevelAnimal whose integer value is i, so the
			// settings order must follow the enum order.
			for (int i = 0; i < levelDescription.AnimalsSettings.Length; i++)
			{
				var animalSettings = levelDescription.AnimalsSettings.GetValue(i);
				if (animalSettings.InitialCount == 0)
				{
					continue;
				}
				
				AddAnimals((LevelAnimal) i, animalSettings.InitialCount);
			}
		}
		
		public void AddAnimals(LevelAnimal levelAnimal, int animalCount)
		{
			// One random field point is drawn per call, so asking for 3 animals places all 3 at
			// the same spot.
			AddAnimals(levelAnimal, animalCount, new TransformData(FieldUtils.GetRandomFieldPoint(), Quaternion.identity));
		}
		
		public void AddAnimals(LevelAnimal levelAnimal, int animalCount, TransformData transformData)
		{
			if (animalCount <= 0)
			{
				return;
			}
			
			for (int i = 0; i < animalCount; i++)
			{
				var animalProxyGameObject = MonoBehaviour.Instantiate(_levelAnimalsPrefabs.GetAnimalPrefab(levelAnimal), transformData.Position, transformData.Rotation);
				var animalProxyComponent = animalProxyGameObject.GetComponent<AnimalProxy>();
				if (animalProxyComponent == null)
				{
					continue;
				}

				animalProxyComponent.Init(levelAnimal);
			}

			var animalArrayIndex = (int)levelAnimal;
			_levelAnimalsCount[animalArrayIndex] += animalCount;
		}

		public void RemoveAnimal(LevelAnimal levelAnimal, Transform animalTransform, Entity animalEntity)
		{
			var animalArrayIndex = (int)levelAnimal;
			_levelAnimalsCount[animalArrayIndex]--;
			
			UnityEngine.Object.Destroy(animalTransform.gameObject);
			
			// The entity is destroyed through the end-of-simulation command buffer, so it stays
			// alive until that system plays back later in the frame.
			var entityCommandBufferSystem = _levelWorld.GetOrCreateSystem<EndSimulationEntityCommandBufferSystem>();
			var commandBuffer = entityCommandBufferSystem.CreateCommandBuffer();
			commandBuffer.DestroyEntity(animalEntity);
		}
	}
}
