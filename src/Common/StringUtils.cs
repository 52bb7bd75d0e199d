/*
 * Formats numbers for display: values of 10,000 or more are shortened with K or M, and a number of
 * seconds becomes minutes:seconds.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Common
{
    public static class StringUtils
    {
        public static string ToKString(this int num)
        {
            // For example, 9999 stays "9999", 12340 becomes "12.34K", 12000 becomes "12K" and
            // 1500000 becomes "1.5M". The decimal separator follows the current culture.
            if (num < 10000) return num.ToString();
            bool inMillions = num >= 1000000;

            return
                $"{(num / (inMillions ? 1000000f : 1000f)).ToString("#.##")}{(inMillions ? "M" : "K")}";
        }

        public static string ToTimeString(this float value)
        {
            var time = TimeSpan.FromSeconds(value);
            // mm shows only the minutes within the hour, so 3725 seconds (1:02:05) displays as
            // 02:05; fractional seconds are truncated.
            return $"{time:mm':'ss}";
        }
    }
}
