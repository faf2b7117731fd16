/*
 * Returns the great-circle distance in kilometres between two points given in degrees. It uses the
 * spherical law of cosines with Earth radius 6371.
 */
using System;

namespace AlroNia.Core.Helpers
{
    public static class DistanceCalculator
    {
        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            lat1 = lat1.ToRad();
            lon1 = lon1.ToRad();
            lat2 = lat2.ToRad();
            lon2 = lon2.ToRad();

            // Rounding can push the cosine slightly past ±1, where Acos returns NaN, so it is
            // clamped first. Identical points give 0.
            return Math.Acos(Math.Max(-1d, Math.Min(1d, Math.Sin(lat1) * Math.Sin(lat2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1)))) * 6371; //Kilometre Aarde. Miles: 3959
        }
        /// <summary>
        /// Converts degrees to radians, for example 180 becomes π.
        /// </summary>
        private static double ToRad(this double num)
        {
            return num * Math.PI / 180;
        }
    }
}
