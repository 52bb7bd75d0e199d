/*
 * Holds the health bar image for one producer building slot. Conversion copies the slot from the
 * parent slot component and hides the bar, leaving ProducerBuildingHealthUiSystem to show and fill
 * it.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.UI;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class ProducerBuildingHealthUi : GameUiElement, IConvertGameObjectToEntity
    {
        private LevelBuildingSlot _buildingSlotIndex;
        [SerializeField] private Image _barImage;
        /// <summary>
        /// Records the last Show or Hide call, so the system toggles only on a change.
        /// </summary>
        public bool Hidden;

        public LevelBuildingSlot BuildingSlotIndex => _buildingSlotIndex;
        public Image BarImage => _barImage;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            _buildingSlotIndex = GetComponentInParent<ProducerBuildingUiSlot>().BuildingSlotIndex;
            Hidden = true;
            Hide(true);
        }
    }
}
