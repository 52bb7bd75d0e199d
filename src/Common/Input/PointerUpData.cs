/*
 * Carries the physics RaycastHit for a pointer-up event on an entity.
 */
using UnityEngine;
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
    public struct PointerUpData : IComponentData
    {
        public RaycastHit Hit;
    }
}
