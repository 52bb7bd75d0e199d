/*
 * Warehouse box kinds. Values 0 to 16 repeat LevelGoods in the same order, so a LevelGoods value
 * cast to this enum names the same kind; Bear is 17.
 */
namespace FarmFrenzy.Core.Level.WarehouseBox
{
    public enum LevelWarehouseBox
    {
        Egg = 0,
        Bacon = 1,
        Milk = 2,
        Cake = 3,
        Pie = 4,
        BaconAndEggs = 5,
        Burger = 6,
        Cream = 7,
        CottageCheese = 8,
        Cheese = 9,
        Pizza = 10,
        Leaven = 11,
        Tomatoes = 12,
        PizzaDough = 13,
        Cutlets = 14,
        Buns = 15,
        SourCream = 16,
        Bear = 17,
    }
}
