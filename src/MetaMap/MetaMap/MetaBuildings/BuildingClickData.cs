/*
 * The meta building kind for this entity, set in the authoring inspector, which identifies the
 * building that a click refers to.
 */
using Unity.Entities;
using FarmFrenzy.Core.Meta;
using UnityEngine;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    [GenerateAuthoringComponent]
    public struct BuildingClickData : IComponentData
    {
        public MetaBuilding Type;
    }
}
