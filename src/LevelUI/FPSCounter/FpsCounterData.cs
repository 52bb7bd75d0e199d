/*
 * An empty tag whose GenerateAuthoringComponent attribute creates an authoring MonoBehaviour that
 * adds it on conversion.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.FPSCounter
{
    [GenerateAuthoringComponent]
    public struct FpsCounterData : IComponentData
    {
    }
}
