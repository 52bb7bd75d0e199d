/*
 * Scheduled after the bear transition system, but its update is empty, so frightened bears get no
 * per-frame work here.
 */
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(BearSystemGroup))]
    public class StateSystemFear : ComponentSystem
    {
        protected override void OnUpdate()
        {
        }
    }
}
