/*
 * Slot kinds: WarehouseBox is 0 and Animal is 1.
 */
namespace FarmFrenzy.LevelUI.Delivery.Car
{
    public enum SlotType
    {
        WarehouseBox = 0, 
        Animal = 1
    }
}
