/*
 * Five production points, implicitly numbered 0 to 4 starting from Point1.
 */
namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuildingProductionPoint
    {
        Point1 = 0,
        Point2,
        Point3,
        Point4,
        Point5,
    }
}
