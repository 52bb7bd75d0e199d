/*
 * Keeps what stands in each building slot of the level: the building kind, its grade and the
 * GameObjectEntityProxy of the object that occupies the slot. The constructor lays grass under
 * slots from BuildingSlot1 onward, puts a building site on the empty ones and spawns preset
 * buildings. SpawnBuilding then replaces whatever object is in a slot and reports the change
 * through StateChanged.
 */
using System;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level
{
	public class LevelBuildingsState
	{
		private World _levelWorld;
		
		private readonly LevelBuildingsPrefabs _levelBuildingsPrefabs;
		private readonly LevelBuildingsTransformData _levelBuildingsTransformData;

		private LevelBuilding[] _levelBuildings;
		private GameObjectEntityProxy[] _levelBuildingsGameObjects;
		private LevelBuildingGrade[] _levelBuildingsGrades;

		public LevelBuilding[] LevelBuildings => _levelBuildings;
		public LevelBuildingGrade[] LevelBuildingsGrades => _levelBuildingsGrades;
		public GameObjectEntityProxy[] LevelBuildingsGameObjects => _levelBuildingsGameObjects;

		public event Action<LevelBuildingSlot> StateChanged;
		
		public LevelBuildingsState(World levelWorld, LevelBuildingsPrefabs levelBuildingsPrefabs, LevelBuildingsTransformData levelBuildingsTransformData, ILevelDescription levelDescription, ProfileProvider profileProvider)
		{
			_levelWorld = levelWorld;
			_levelBuildingsPrefabs = levelBuildingsPrefabs;
			_levelBuildingsTransformData = levelBuildingsTransformData;
			
			// All three arrays are sized to the number of LevelBuildingSlot values and indexed by
			// a slot's integer value.
			var slotsCount = Enum.GetValues(typeof(LevelBuildingSlot)).Length;
			_levelBuildings = new LevelBuilding[slotsCount];
			_levelBuildingsGameObjects = new GameObjectEntityProxy[slotsCount];
			_levelBuildingsGrades = new LevelBuildingGrade[slotsCount];
			
			for (var i = 0; i < levelDescription.SlotsSettings.Length; i++)
			{
				var slotData = levelDescription.SlotsSettings.GetValue(i);
				// Settings index i is taken as the slot with integer value i, both for its
				// transform and for spawning.
				var slotTransformData = _levelBuildingsTransformData.BuildingSlots.GetValue((LevelBuildingSlot) i);
				
				if (slotData.LevelBuilding1 != LevelBuilding.None || slotData.LevelBuilding2 != LevelBuilding.None)
				{
					// Slots whose value is below BuildingSlot1 get neither grass nor a building
					// site, even when a building is allowed there.
					if (i >= (int)LevelBuildingSlot.BuildingSlot1)
					{
						MonoBehaviour.Instantiate(_levelBuildingsPrefabs.BuildingGrass, slotTransformData.Position, slotTransformData.Rotation);

						if (slotData.InitialState == LevelBuildingSlotInitialState.Empty)
						{
							var buildingSite =  MonoBehaviour.Instantiate(_levelBuildingsPrefabs.BuildingSite, slotTransformData.Position, slotTransformData.Rotation);
							// Storing the site's proxy lets SpawnBuilding find and destroy the
							// site when a building is first placed in this slot.
							_levelBuildingsGameObjects[i] = buildingSite.GetComponent<GameObjectEntityProxy>();
						}
					}
				}

				if (slotData.InitialState != LevelBuildingSlotInitialState.Empty)
				{
					// The preset grade is capped by the grade the active profile has unlocked for
					// that building. For example, a configured grade of value 2 with a profile
					// upgrade of value 1 gives grade 1.
					var initialStateGrade = (LevelBuildingGrade) Mathf.Min((int) profileProvider.ActiveProfile.ProfileUpgrades.BuildingUpgrades.GetValue(slotData.InitialStateBuilding), (int) slotData.InitialStateGrade);
					SpawnBuilding((LevelBuildingSlot) i, slotData.InitialStateBuilding, initialStateGrade);
				}
			}
		}

		public void SpawnBuilding(LevelBuildingSlot levelBuildingSlot, LevelBuilding levelBuilding, LevelBuildingGrade levelBuildingGrade)
		{
			var levelSlotInt = (int) levelBuildingSlot;
			// The current occupant, either a building site or an earlier building, has its entity
			// destroyed at once through the EntityManager and its GameObject destroyed by Unity
			// before the new prefab is placed.
			if (_levelBuildingsGameObjects[levelSlotInt] != null)
			{
				_levelWorld.EntityManager.DestroyEntity(_levelBuildingsGameObjects[levelSlotInt].GameObjectEntity);
				UnityEngine.Object.Destroy(_levelBuildingsGameObjects[levelSlotInt].gameObject);
			}

			var transformData = _levelBuildingsTransformData.BuildingSlots.GetValue(levelBuildingSlot);
			var buildingObject = MonoBehaviour.Instantiate(_levelBuildingsPrefabs.GetBuildingPrefab(levelBuilding, levelBuildingGrade), transformData.Position, transformData.Rotation);
			buildingObject.transform.localScale = transformData.Scale;
			_levelBuildings[levelSlotInt] = levelBuilding;
			_levelBuildingsGrades[levelSlotInt] = levelBuildingGrade;
			_levelBuildingsGameObjects[levelSlotInt] = buildingObject.GetComponent<GameObjectEntityProxy>();

			var producerBuilding = buildingObject.GetComponent<ProducerBuildingProxy>();
			if (producerBuilding != null)
			{
				producerBuilding.Init(levelBuildingSlot);
			}

			// Each call that places a Warehouse creates one more entity holding
			// WarehouseBoxSortData.
			if (levelBuilding == LevelBuilding.Warehouse)
			{
				var entity = _levelWorld.EntityManager.CreateEntity();
				_levelWorld.EntityManager.AddComponent<WarehouseBoxSortData>(entity);
			}
			
			// The event fires after the three arrays are updated, so handlers that read them see
			// the new building.
			StateChanged?.Invoke(levelBuildingSlot);
		}
	}
}
