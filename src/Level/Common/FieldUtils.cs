using UnityEngine;

namespace FarmFrenzy.Level.Common
{
    public static class FieldUtils
    {
        public static Vector3 GetRandomFieldPoint()
        {
            Vector3 randomPoints = Random.insideUnitSphere;

            randomPoints.y = 0;
            randomPoints *= 20;

            return randomPoints;
        }
    }
}
