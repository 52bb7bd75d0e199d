/*
 * Writes the number of entities carrying ProducingAnimalSettingsData into every text that has an
 * AnimalCounterData component, once per update.
 */
using FarmFrenzy.Level.Animals.Producing;
using TMPro;
using Unity.Collections;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.AnimalCounter
{
	[UpdateInGroup(typeof(UISystemGroup))]
	public class AnimalCounterSystem : ComponentSystem
	{
		EntityQuery _animalsQuery;
		
		protected override void OnCreate()
		{
			base.OnCreate();
			_animalsQuery = GetEntityQuery(ComponentType.ReadOnly<ProducingAnimalSettingsData>());
		}

		protected override void OnUpdate()
		{
			// The array is used only for its length and is disposed in the same update.
			var animals = _animalsQuery.ToEntityArray(Allocator.TempJob);
			Entities.ForEach((ref AnimalCounterData animalCounterData, TextMeshProUGUI text) =>
			{
				text.text = $"Animals count: {animals.Length}";
			});
			animals.Dispose();
		}
	}
}
