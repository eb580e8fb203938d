using System;

namespace ML.GraphManager
{
    /// <summary>
    /// class for sort DataPoints
    /// </summary>
    public static class SortData
    {
        /// <summary>
        /// Sort arrays of double by ascending values in array of X 
        /// </summary>
        /// <param name="X">arrays that specified order</param>
        /// <param name="Y">arrays that sorted by X</param>
        public static void Sort(ref double[] X, ref double[] Y)
        {
            // Sorts X ascending and moves each Y entry with its X; Y must not be shorter than X.
            Array.Sort(X, Y);
        }
    }
}
