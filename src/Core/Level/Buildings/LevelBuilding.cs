/*
 * Building kinds in a level. None is 0, so a default value means no building; the others run from
 * 1 to 15.
 */
namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuilding
    {
        None = 0,
        GrassField = 1,
        ConstructionPlace = 2,
        WaterPump = 3,
        Warehouse = 4,
        Car = 5,
        Plane = 6,
        Bakery = 7,
        Confectionary = 8,
        Kitchen = 9,
        BurgerJoint = 10,
        Separator = 11,
        CurdCottage = 12,
        CheeseFactory = 13,
        Pizzeria = 14,
        BearCage = 15,
    }
}
