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
			
		}
	}
}
