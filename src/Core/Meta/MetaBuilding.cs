/*
 * Buildings on the meta map, with explicit values 0 to 13; the duck, pig, cow and horse houses sit
 * at 2 to 5.
 */
namespace FarmFrenzy.Core.Meta
{
    public enum MetaBuilding
    {
        House = 0,
        Garden = 1,
        DuckHouse = 2,
        PigHouse = 3,
        CowHouse = 4,
        HorseHouse = 5,
        CatHouse = 6,
        DogHouse = 7,
        Dummy = 8,
        Tractor = 9,
        Pavilion = 10,
        SunLounger = 11,
        Swing = 12,
        WaterTube = 13,
    }
}
