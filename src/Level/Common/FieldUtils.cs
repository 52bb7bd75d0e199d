/*
 * Returns a random point on the flat field: a unit-sphere sample with y set to 0, scaled by 20.
 */
using UnityEngine;

namespace FarmFrenzy.Level.Common
{
    public static class FieldUtils
    {
        public static Vector3 GetRandomFieldPoint()
        {
            Vector3 randomPoint = Random.insideUnitSphere;

            randomPoint.y = 0;
            // Zeroing y before scaling keeps the point within radius 20 of the origin on the XZ
            // plane.
            randomPoint *= 20;

            return randomPoint;
        }
    }
}
