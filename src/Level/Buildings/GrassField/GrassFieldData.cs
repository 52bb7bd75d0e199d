/*
 * Serialized tuning for a clickable grass field: how many grass tufts one click tries to plant and
 * the radius around the hit point they scatter in; GrassFieldSystem reads both.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    [Serializable]
    public struct GrassFieldData : IComponentData
    {
        [SerializeField]
        private int _grassCountPerClick;
        [SerializeField]
        private float _grassPositionRadius;

        public int GrassCountPerClick => _grassCountPerClick;
        public float GrassPositionRadius => _grassPositionRadius;
    }
}
