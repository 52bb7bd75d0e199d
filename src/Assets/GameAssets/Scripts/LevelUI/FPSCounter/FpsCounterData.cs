using Unity.Entities;

namespace FarmFrenzy.LevelUI.FPSCounter
{
    public struct FpsCounterData : IComponentData
    {
    }
}
