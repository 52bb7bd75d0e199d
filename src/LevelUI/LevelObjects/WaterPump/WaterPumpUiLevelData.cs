/*
 * Per-second rate for a water pump's UI level, set in the authoring inspector.
 */
using Unity.Entities;
using EntityId = System.Int32;

namespace FarmFrenzy.LevelUI.LevelObjects.WaterPump
{
    [GenerateAuthoringComponent]
    public struct WaterPumpUiLevelData : IComponentData
    {
        public float LevelRatePerSecond;
    }
}
