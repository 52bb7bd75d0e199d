/*
 * The achievement kind for an achievement click, set in the authoring inspector.
 */
using FarmFrenzy.Core.Achievements;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.Main
{
    [GenerateAuthoringComponent]
    public struct AchievementClickData : IComponentData
    {
        public Achievement Type;
    }
}
