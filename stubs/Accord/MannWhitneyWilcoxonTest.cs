// Stand-in for Accord.Statistics' Mann-Whitney-Wilcoxon test (Accord.NET is not served here),
// with the one hypothesis the add-in tests (the first sample greater than the second),
// computed for real from the definition: rank-sum U with tied ranks averaged; exact null
// distribution for small samples without ties, else the normal approximation with tie and
// continuity correction, using MathNet.Numerics for the normal distribution.
using System;
using System.Linq;
using MathNet.Numerics.Distributions;

namespace Accord.Statistics.Testing
{
    public enum TwoSampleHypothesis { FirstValueIsGreaterThanSecond = 1 }

    public class MannWhitneyWilcoxonTest
    {
        /// <summary>P(U &gt;= u) under the null hypothesis, u being U of the first sample: pairs (x in sample1, y in sample2)
        /// with x &gt; y, ties counting 1/2.</summary>
        public double PValue { get; }

        public MannWhitneyWilcoxonTest(double[] sample1, double[] sample2, TwoSampleHypothesis alternate)
        {
            int n1 = sample1.Length, n2 = sample2.Length, n = n1 + n2;
            if (n1 == 0 || n2 == 0) throw new ArgumentException("Both samples must be non-empty.");
            var all = sample1.Concat(sample2).Select((v, i) => (v, i)).OrderBy(p => p.v).ToArray();
            double r1 = 0, ties = 0; // rank sum of sample1; sum of t^3 - t over tie groups
            for (int a = 0, b; a < n; a = b)
            {
                for (b = a + 1; b < n && all[b].v == all[a].v; b++) { }
                double t = b - a, rank = (a + b + 1) / 2.0; // average of ranks a+1..b
                ties += t * t * t - t;
                for (int k = a; k < b; k++) if (all[k].i < n1) r1 += rank;
            }
            double u = r1 - n1 * (n1 + 1) / 2.0;
            if (ties == 0 && n1 <= 30 && n2 <= 30)
            {
                // f[j][w]: orderings of i sample1 and j sample2 values with U = w; the largest value is
                // either from sample1 (adds j to U) or from sample2. Built in place for i = 1..n1.
                int m = n1 * n2;
                var f = new double[n2 + 1][];
                for (int j = 0; j <= n2; j++) { f[j] = new double[m + 1]; f[j][0] = 1; }
                for (int i = 1; i <= n1; i++)
                    for (int j = 1; j <= n2; j++)
                        for (int w = m; w >= 0; w--)
                            f[j][w] = (w >= j ? f[j][w - j] : 0) + f[j - 1][w];
                double[] d = f[n2];
                double total = d.Sum();
                PValue = d.Skip((int)u).Sum() / total;
            }
            else
            {
                double mean = n1 * (double)n2 / 2,
                    sd = Math.Sqrt(Math.Max(0, n1 * (double)n2 / 12 * (n + 1 - ties / ((double)n * (n - 1)))));
                PValue = Normal.CDF(0, 1, -(u - mean - 0.5) / sd);
            }
        }
    }
}
