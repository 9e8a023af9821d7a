/*
 * Population spread and median of double sequences; both throw on empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelAddIn1
{
    public static class StatisticsExtensions
    {
        /// <summary>
        /// Population standard deviation (Excel's STDEVP).
        /// </summary>
        public static double STDEV(this IEnumerable<double> values)
        {
            double average = values.Average();
            // Divides by n, not n - 1: {1, 3} gives mean 2, squared deviations 1 and 1, result 1.
            return Math.Sqrt(values.Average(value => (value - average) * (value - average)));
        }

        public static double Median(this IEnumerable<double> values)
        {
            var sorted = values.OrderBy(value => value).ToList();
            int middle = sorted.Count / 2;
            // {4, 1, 3, 2} sorts to 1, 2, 3, 4; middle is 2, so the result is (2 + 3) / 2 = 2.5.
            return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2;
        }
    }
}
