/*
 * Zero-based upgrade grades: Grade1 is 0 and Grade5 is 4.
 */
namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuildingGrade
    {
        Grade1 = 0,
        Grade2 = 1,
        Grade3 = 2,
        Grade4 = 3,
        Grade5 = 4,
    }
}
