/*
 * Holds one flag key, a string equal to its constant name.
 */
using System;
namespace AlroNia.Core.Constants
{
    public static class Flags
    {
        public const string ShouldShowCallelorSurvey = "ShouldShowCallelorSurvey";
    }
}
