/*
 * On each update, finds the MetaMapController once, then for every entity with both
 * BuildingClickData and PointerUpData asks it to show info for the clicked building type.
 */
using UnityEngine;
using Unity.Entities;
using Unity.Transforms;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
	public class BuildingClickSystem : ComponentSystem
	{
		MetaMapController _controller;

		protected override void OnUpdate()
		{
			if (_controller == null)
			{
				_controller = Object.FindObjectOfType<MetaMapController>();
			}

			Entities.WithAll<FarmFrenzy.Common.Input.PointerUpData>().ForEach((ref BuildingClickData buildingClickData) =>
			{
				_controller.ShowBuildingInfo(buildingClickData.Type);
			});
		}
	}
}
