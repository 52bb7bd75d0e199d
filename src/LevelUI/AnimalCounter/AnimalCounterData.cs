/*
 * A field-less tag; GenerateAuthoringComponent makes an authoring MonoBehaviour that adds it
 * during conversion.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.AnimalCounter
{
    [GenerateAuthoringComponent]
    public struct AnimalCounterData : IComponentData
    {
    }
}
