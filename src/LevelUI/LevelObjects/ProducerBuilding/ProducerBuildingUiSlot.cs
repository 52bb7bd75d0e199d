/*
 * Holds the building slot a UI hierarchy belongs to. Buttons and widgets below it read it with
 * GetComponentInParent.
 */
using FarmFrenzy.Core.Level.Buildings;
using UnityEngine;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class ProducerBuildingUiSlot : MonoBehaviour
    {
        [SerializeField] private LevelBuildingSlot _buildingSlotIndex;
        public LevelBuildingSlot BuildingSlotIndex => _buildingSlotIndex;
    }
}
