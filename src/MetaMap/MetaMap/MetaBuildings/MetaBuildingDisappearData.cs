/*
 * Current time counter while a meta building disappears.
 */
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public struct MetaBuildingDisappearData : IComponentData
    {
        public float CurrentTime;
    }
}
