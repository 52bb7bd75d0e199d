/*
 * Car delivery slot contents: None is 0 and the default, followed by Goods and Animal.
 */
namespace FarmFrenzy.LevelUI.Delivery.Car
{
    public enum CarDeliverySlotType
    {
        None = 0,
        Goods = 1,
        Animal = 2,
    }
}
