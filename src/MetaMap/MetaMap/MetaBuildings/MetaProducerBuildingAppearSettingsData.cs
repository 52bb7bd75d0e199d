/*
 * A meta producer building's appear duration and the EasingFunction curve for its appear
 * animation.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public struct MetaProducerBuildingAppearSettingsData : IComponentData
    {
        public float AppearTime;
        public EasingFunction.Ease AppearEasing;
    }
}
