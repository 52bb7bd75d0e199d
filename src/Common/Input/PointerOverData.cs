/*
 * Carries the physics RaycastHit for a pointer-over event on an entity.
 */
using UnityEngine;
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
    public struct PointerOverData : IComponentData
    {
        public RaycastHit Hit;

    }
}
