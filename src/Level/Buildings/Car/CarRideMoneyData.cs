/*
 * Money count for one car ride.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    public struct CarRideMoneyData : IComponentData
    {
        public int MoneyCount;
    }
}
