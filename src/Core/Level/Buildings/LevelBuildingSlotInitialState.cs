/*
 * What a slot starts with: empty (0), or one of two buildings.
 */
namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuildingSlotInitialState
    {
        Empty = 0,
        Building1 = 1,
        Building2 = 2,
    }
}
