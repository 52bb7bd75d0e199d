/*
 * Current time counter while a meta building appears.
 */
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public struct MetaBuildingAppearData : IComponentData
    {
        public float CurrentTime;
    }
}
