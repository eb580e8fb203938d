using System;
using System.Collections.Generic;

namespace SciChartContract
{
    public static class MathFunctions
    {
        /// <summary>
        /// Standard deviation of values weighted by weights, sum being the total weight.
        /// </summary>
        public static double Weighted_Std(IList<double> values, IList<double> weights, double sum)
        {
            double mean = 0;
            for (int i = 0; i < values.Count; i++)
                mean += weights[i] * values[i];
            mean /= sum;

            double variance = 0;
            for (int i = 0; i < values.Count; i++)
                variance += weights[i] * (values[i] - mean) * (values[i] - mean);
            return Math.Sqrt(variance / sum);
        }
    }
}
