/*
 * Spawns a goods item from its prefab at a given transform and initialises its GoodsProxy with the
 * goods kind and the drop flag.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Level.Goods;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level
{
	public class LevelGoodsState
	{
		private LevelGoodsPrefabs _levelGoodsPrefabs;
		private World _world;

		public LevelGoodsState(LevelGoodsPrefabs levelGoodsPrefabs, World world)
		{
			_levelGoodsPrefabs = levelGoodsPrefabs;
			_world = world;
		}

		public void AddGood(LevelGoods levelGoods, TransformData transformData, bool drop = false)
		{
			var goodsObject = MonoBehaviour.Instantiate(_levelGoodsPrefabs.GetGoodsPrefab(levelGoods), transformData.Position, transformData.Rotation);
			var goodsProxy = goodsObject.GetComponent<GoodsProxy>();
			// The prefab must carry a GoodsProxy, because the result of GetComponent is used
			// without a check.
			goodsProxy.Init(levelGoods, drop);
		}
	}
}
