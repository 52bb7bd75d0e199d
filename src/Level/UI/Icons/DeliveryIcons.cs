/*
 * Inspector-filled sprite tables for delivery UI, with card and slot icons kept separately for
 * animals and for warehouse boxes. Overloads choose the table by the argument's enum type, so
 * callers pick the card or slot variant only by method name.
 */
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.WarehouseBox;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.UI.Icons
{
    [System.Serializable]
    public class DeliveryIcons
    {
        [SerializeField]
        private EnumedArray<Sprite, LevelAnimal> _animalCardIcons;
        [SerializeField]
        private EnumedArray<Sprite, LevelWarehouseBox> _warehouseBoxCardIcons;

        [SerializeField]
        private EnumedArray<Sprite, LevelAnimal> _animalSlotIcons;
        [SerializeField]
        private EnumedArray<Sprite, LevelWarehouseBox> _warehouseBoxSlotIcons;

        /// <summary>
        /// LevelAnimal overload; the LevelWarehouseBox overload below reads the box table.
        /// </summary>
        public Sprite GetCardIcon(LevelAnimal levelAnimal)
        {
            return _animalCardIcons.GetValue(levelAnimal);
        }

        public Sprite GetCardIcon(LevelWarehouseBox levelWarehouseBox)
        {
            return _warehouseBoxCardIcons.GetValue(levelWarehouseBox);
        }
        
        /// <summary>
        /// Slot icons come from their own tables, so a card icon and a slot icon for the same item
        /// can differ.
        /// </summary>
        public Sprite GetSlotIcon(LevelAnimal levelAnimal)
        {
            return _animalSlotIcons.GetValue(levelAnimal);
        }

        public Sprite GetSlotIcon(LevelWarehouseBox levelWarehouseBox)
        {
            return _warehouseBoxSlotIcons.GetValue(levelWarehouseBox);
        }
    }
}
