/*
 * A grass patch's total health and its health loss rate.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    public struct GrassSettingsData : IComponentData
    {
        public float TotalHealth;
        public float HealthLossRate;
    }
}
