/*
 * Achievement kinds with explicit values, so each kind keeps its number even if members are
 * reordered.
 */
namespace FarmFrenzy.Core.Achievements
{
    public enum Achievement
    {
        Levels = 0,
        Bears = 1,
        Goods = 2,
        Time = 3,
        All = 4,
        GoodInTheAir = 5,
        DuckHouse = 6,
        PigHouse = 7,
        CowHouse = 8,
        HorseHouse = 9,
    }
}
