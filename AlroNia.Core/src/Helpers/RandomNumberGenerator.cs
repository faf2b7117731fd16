/*
 * Returns random integers from one shared Random, spanning int.MinValue to int.MaxValue - 1
 * because Next excludes its upper bound.
 */
using System;

namespace AlroNia.Core.Helpers
{
    public static class RandomNumberGenerator
    {
        private static readonly Random RandomGenerator = new Random();

        public static int GetRandomInt()
        {
            return RandomGenerator.Next(int.MinValue, int.MaxValue);
        }
    }
}
