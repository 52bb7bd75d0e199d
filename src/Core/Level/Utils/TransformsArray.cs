/*
 * Wraps a serialized Transform array as a read-only list that can sit inside enum-indexed arrays.
 * It also declares a MonoBehaviour that holds scene Transforms per slot and per grade, matching
 * the layout of LevelBuildingsTransformData, along with an installer reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.Buildings;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Utils
{
    [Serializable]
    public class TransformsArray : IReadOnlyList<Transform>
    {
        [SerializeField] private Transform[] _transforms;

        public IEnumerator<Transform> GetEnumerator()
        {
            return ((IEnumerable<Transform>) _transforms).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Count and the indexer read the backing array directly, so an unassigned array throws and
        /// an out-of-range index raises IndexOutOfRangeException.
        /// </summary>
        public int Count => _transforms.Length;

        public Transform this[int index] => _transforms[index];
    }

    public class LevelBuildingsTransformDataHelper : MonoBehaviour
    {
        [SerializeField] private LevelBuildingsInstaller _installer;

        [SerializeField]
        private EnumedArray<Transform, LevelBuildingSlot> _buildingSlots;

        [SerializeField]
        private EnumedArray<TransformsArray, LevelBuildingSlot> _buildingsProductionPoints;

        [SerializeField]
        private EnumedArray<TransformsArray, LevelBuildingGrade> _warehouseBoxes;
    }
}
