/*
 * Level window kinds: car delivery, plane delivery, menu and complete, numbered 0 to 3.
 */
namespace FarmFrenzy.LevelUI.LevelWindow
{
    public enum LevelWindowType
    {
        CarDelivery = 0, 
        PlaneDelivery = 1,
        Menu = 2,
        Complete = 3,
    }
}
