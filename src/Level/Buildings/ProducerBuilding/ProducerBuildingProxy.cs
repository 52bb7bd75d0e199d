/*
 * Entity proxy for a placed producer building that also records which level slot it occupies.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level.Buildings;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public class ProducerBuildingProxy : GameObjectEntityProxy
    {
        private LevelBuildingSlot _levelBuildingSlot;

        /// <summary>
        /// Must be called before conversion. Otherwise Convert writes whatever slot value the field
        /// holds by default.
        /// </summary>
        public void Init(LevelBuildingSlot levelBuildingSlot)
        {
            _levelBuildingSlot = levelBuildingSlot;
        }

        public override void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            base.Convert(entity, dstManager, conversionSystem);
            
            // The slot is stored on the entity so that systems such as the click handler can query
            // it alongside the building data.
            dstManager.AddComponentData(entity, new LevelBuildingSlotData()
            {
                Value =  _levelBuildingSlot,
            });
        }

    }
}
