/*
 * Converts a goods GameObject into an entity tagged with its goods type, with an optional drop
 * animation. Init must run before conversion, because Convert reads the stored type and drop flag.
 * When dropping, the Animator's Drop trigger fires and GoodsDropData is added. DropFinish removes
 * that component, and GoodsTimeToGatherSystem skips entities while it is present.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    public class GoodsProxy : GameObjectEntityProxy
    {
        private bool _drop;
        private LevelGoods _levelGoods;

        /// <summary>
        /// The trigger name is hashed once and reused, so no string lookup happens per conversion.
        /// </summary>
        private static readonly int DropParameterHash = Animator.StringToHash("Drop");

        public void Init(LevelGoods levelGoods, bool drop)
        {
            _levelGoods = levelGoods;
            _drop = drop;
        }

        public override void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            base.Convert(entity, dstManager, conversionSystem);
            
            dstManager.AddComponentData(entity, new GoodsTypeData
            {
                Value = _levelGoods
            });

            if (_drop)
            {
                GetComponent<Animator>().SetTrigger(DropParameterHash);
                dstManager.AddComponent<GoodsDropData>(entity);
            }
        }

        /// <summary>
        /// Removing GoodsDropData lets the lifetime countdown in GoodsTimeToGatherSystem start for
        /// this item.
        /// </summary>
        public void DropFinish()
        {
            EntityManager.RemoveComponent<GoodsDropData>(GameObjectEntity);
        }
    }
}
