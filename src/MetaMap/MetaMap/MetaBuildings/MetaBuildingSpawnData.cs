/*
 * Request to spawn a meta building of a given type and grade.
 */
using FarmFrenzy.Core.Meta;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public struct MetaBuildingSpawnData : IComponentData
    {
        public MetaBuilding Type;
        public MetaBuildingGrade Grade;
    }
}
