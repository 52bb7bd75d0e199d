using Unity.Entities;

namespace FarmFrenzy.LevelUI.AnimalCounter
{
    public struct AnimalCounterData : IComponentData
    {
    }
}
