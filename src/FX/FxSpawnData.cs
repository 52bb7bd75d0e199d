/*
 * Request to spawn an effect of a given FxType at a given transform.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.FX
{
    public struct FxSpawnData : IComponentData
    {
        public FxType Type;
        public TransformData TransformData;
    }
}
