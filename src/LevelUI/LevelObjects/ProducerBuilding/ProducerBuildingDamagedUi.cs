/*
 * Marks a UI element that shows a producer building slot's damaged state. During entity conversion
 * it copies the slot from the parent slot component and starts hidden, leaving
 * ProducerBuildingDamagedUiSystem to toggle it.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.UI;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class ProducerBuildingDamagedUi : GameUiElement, IConvertGameObjectToEntity
    {
        private LevelBuildingSlot _buildingSlotIndex;
        public bool Hidden;


        public LevelBuildingSlot BuildingSlotIndex => _buildingSlotIndex;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            _buildingSlotIndex = GetComponentInParent<ProducerBuildingUiSlot>().BuildingSlotIndex;
            Hidden = true;
            Hide(true);
        }
    }
}
