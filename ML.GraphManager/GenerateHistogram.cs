/*
 * Bins paired X and Y values into a count grid and reads it back as two marginal histograms
 * limited to a marker rectangle. getHistogramGrid takes its ranges from the data's own minima and
 * maxima. UpdateXHistogram sums, for each column, the rows that lie inside the Y markers, and
 * UpdateYHistogram does the same for each row across the X markers; both key each sum by the
 * cell's lower edge. The readers take the ranges as arguments, so their edges match the binning
 * only when they are given the same minima and maxima.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ML.GraphManager;

namespace SciChartContract
{
    /// <summary>
    /// Counts points into a grid of SciChartGraph.V_PARTITIONS rows (by Y) and
    /// SciChartGraph.H_PARTITIONS columns (by X), and sums it between markers.
    /// </summary>
    public static class GenerateHistogram
    {
        public static void getHistogramGrid(ref double[,] grid, List<double> X, List<double> Y)
        {
            int rows = SciChartGraph.V_PARTITIONS;
            int columns = SciChartGraph.H_PARTITIONS;
            // A grid of the right shape is reused and zeroed; otherwise a new one replaces it
            // through ref. Either way, counts never carry over between calls.
            if (grid == null || grid.GetLength(0) != rows || grid.GetLength(1) != columns)
                grid = new double[rows, columns];
            else
                Array.Clear(grid, 0, grid.Length);

            // Min on an empty list throws, and Y is read only at the indices of X, so Y needs at
            // least as many items as X.
            double minX = X.Min(), maxX = X.Max(), minY = Y.Min(), maxY = Y.Max();
            for (int i = 0; i < X.Count; i++)
            {
                // Rows are chosen by Y and columns by X, matching the order of the grid's
                // dimensions.
                grid[cell(Y[i], minY, maxY, rows), cell(X[i], minX, maxX, columns)]++;
            }
        }

        // The cell of value among count cells spanning min to max; max falls into the last one.
        private static int cell(double value, double min, double max, int count)
        {
            if (max <= min)
                return 0;
            // Example: 4 cells over 0 to 8. Value 3 gives 1.5, so cell 1; value 8 gives 4, which
            // is clamped to cell 3. A zero range puts every value in cell 0.
            return Math.Min(count - 1, (int)((value - min) * count / (max - min)));
        }

        public static Dictionary<double, double> UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, int xAxisId)
        {
            Dictionary<double, double> points = new Dictionary<double, double>();
            int rows = grid.GetLength(0), columns = grid.GetLength(1);
            for (int j = 0; j < columns; j++)
            {
                // This is the lower edge of column j: from 0 to 10 in 5 columns, j = 2 gives 4.
                double x = minX + j * (maxX - minX) / columns;
                // Only that edge is tested, with both ends included, so a column that starts left
                // of the lower marker is dropped even where it overlaps.
                if (!between(x, markerX1, markerX2))
                    continue;
                double sum = 0;
                for (int i = 0; i < rows; i++)
                {
                    if (between(minY + i * (maxY - minY) / rows, markerY1, markerY2))
                        sum += grid[i, j];
                }
                // If maxX equals minX, every edge is minX, so the last kept column's sum replaces
                // all the others.
                points[x] = sum;
            }
            return points;
        }

        public static Dictionary<double, double> UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, int xAxisId)
        {
            Dictionary<double, double> points = new Dictionary<double, double>();
            int rows = grid.GetLength(0), columns = grid.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                double y = minY + i * (maxY - minY) / rows;
                if (!between(y, markerY1, markerY2))
                    continue;
                double sum = 0;
                for (int j = 0; j < columns; j++)
                {
                    if (between(minX + j * (maxX - minX) / columns, markerX1, markerX2))
                        sum += grid[i, j];
                }
                points[y] = sum;
            }
            return points;
        }

        // Markers may stand in either order.
        private static bool between(double value, double marker1, double marker2)
        {
            // Both ends are inclusive.
            return value >= Math.Min(marker1, marker2) && value <= Math.Max(marker1, marker2);
        }
    }
}
