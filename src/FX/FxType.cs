/*
 * Effect kinds, implicitly numbered from WaterDrops at 0 to DogSound at 10.
 */
namespace FarmFrenzy.FX
{
    public enum FxType
    {
        WaterDrops = 0,
        Explosion,
        HouseClick,
        GoodsGather,
        ActionNotAllowed,
        GoodsAppear,
        BearClick,
        BuildingSpeedUp,
        CoinClick,
        IceClick,
        DogSound
    }
}
