/*
 * Transform data that places a warehouse box.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public struct WarehouseBoxTranslationData : IComponentData
    {
        public TransformData Value;
    }
}
