/*
 * Seventeen goods kinds, implicitly numbered 0 (Egg) to 16 (SourCream), in the same order as
 * LevelWarehouseBox.
 */
namespace FarmFrenzy.Core.Level.Goods
{
    public enum LevelGoods
    {
        Egg = 0,
        Bacon,
        Milk,
        Cake,
        Pie,
        BaconAndEggs,
        Burger,
        Cream,
        CottageCheese,
        Cheese,
        Pizza,
        Leaven,
        Tomatoes,
        PizzaDough,
        Cutlets,
        Buns,
        SourCream
    }
}
