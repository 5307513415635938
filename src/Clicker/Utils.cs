using System;
using UnityEngine;

namespace Clicker
{
    public static class Utils
    {
        /// <summary>
        /// One number per calendar day, e.g. 2026352 for the 352nd day of 2026.
        /// </summary>
        public static long DayId(DateTime date)
        {
            return date.Year * 1000L + date.DayOfYear;
        }

        public static bool CheckPlanarDistanceXY(Vector3 a, Vector3 b, float distance)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return dx * dx + dy * dy <= distance * distance;
        }

        /// <summary>
        /// Maps value from the range min..max onto minAllowed..maxAllowed.
        /// </summary>
        public static float scaleBetween(float value, float minAllowed, float maxAllowed, float min, float max)
        {
            return (maxAllowed - minAllowed) * (value - min) / (max - min) + minAllowed;
        }
    }
}
