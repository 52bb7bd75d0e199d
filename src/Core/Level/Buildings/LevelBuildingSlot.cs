/*
 * Slots on a level map: GrassField is 0, the water pump, car, plane and warehouse slots are 1 to
 * 4, and six general building slots are 5 to 10.
 */
namespace FarmFrenzy.Core.Level.Buildings
{
    public enum LevelBuildingSlot
    {
        GrassField = 0,
        WaterPumpSlot = 1,
        CarSlot = 2,
        PlaneSlot = 3,
        WarehouseSlot = 4, 
        BuildingSlot1 = 5,
        BuildingSlot2 = 6,
        BuildingSlot3 = 7, 
        BuildingSlot4 = 8, 
        BuildingSlot5 = 9, 
        BuildingSlot6 = 10, 
    }
}
