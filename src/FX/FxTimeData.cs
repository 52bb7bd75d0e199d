/*
 * Effect timer. TotalTime is set in the authoring inspector, while CurrentTime is hidden there.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.FX
{
    [GenerateAuthoringComponent]
    public struct FxTimeData : IComponentData
    {
        public float TotalTime;
        [HideInInspector]
        public float CurrentTime;
    }
}
