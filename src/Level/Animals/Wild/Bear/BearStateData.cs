/*
 * Holds a bear's current state as an ECS component, exposed through the shared IStateData
 * interface.
 */
using FarmFrenzy.Common;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearStateData : IComponentData, IStateData<BearState>
    {
        public BearState State { get; set; }
    }
}
