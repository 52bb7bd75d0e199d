namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuilding
    {
        GrassField = 0,
        ConstructionPlace = 1,
        WaterPump = 2,
        Warehouse = 3,
        Car = 4,
        Plane = 5,
        Bakery = 6,
        Confectionary = 7,
        Kitchen = 8,
        BurgerJoint = 9,
        Separator = 10,
        CurdCottage = 11,
        CheeseFactory = 12,
        Pizzeria = 13,
        BearCage = 14,
    }
}
