/*
 * Unit tests for the graph helpers: sorting X and Y as pairs, matching graph names, counting
 * points into the histogram grid, summing grid cells between markers, change notices from bar
 * metadata and a weighted standard deviation. Each test calls one static helper or one object
 * directly and checks exact values worked out by hand from small inputs. None of the tests builds
 * a chart surface.
 */
using System.Collections.Generic;
using ML.GraphManager;
using SciChartContract;
using Xunit;

namespace OSFPXD.Tests
{
    public class GraphManagerTests
    {
        // SciChartGraph's V_PARTITIONS and H_PARTITIONS.
        const int Rows = 260;
        /// <summary>
        /// Rows are Y bins and columns are X bins, so a cell is read as grid[row, column], the same
        /// order the heatmap series uses.
        /// </summary>
        const int Columns = 500;

        [Fact]
        public void SortOrdersXAndCarriesEachYWithItsX()
        {
            double[] x = { 3, 1, 2 };
            double[] y = { 30, 10, 20 };
            // Both arrays are passed by ref, and y follows the permutation applied to x, so 10
            // stays paired with 1 after sorting.
            SortData.Sort(ref x, ref y);
            Assert.Equal(new double[] { 1, 2, 3 }, x);
            Assert.Equal(new double[] { 10, 20, 30 }, y);
        }

        [Fact]
        public void GraphNamesMatchIgnoringCaseAndUnderscores()
        {
            Assert.Equal("module1graph".IgnoreCase_Underscores(), "Module_1_Graph".IgnoreCase_Underscores());
            // Spaces are not stripped the way underscores are, so the spaced name gives a
            // different key.
            Assert.NotEqual("module1graph".IgnoreCase_Underscores(), "Module 1 Graph".IgnoreCase_Underscores());
        }

        [Fact]
        public void HistogramGridCountsPointsIntoTheirCells()
        {
            double[,] grid = null;
            // X spans 0 to 10 and Y 0 to 10: X = 5 falls into the middle column, the maxima into the last cells.
            GenerateHistogram.getHistogramGrid(ref grid, new List<double> { 0, 10, 5, 5 }, new List<double> { 0, 10, 0, 0 });
            Assert.Equal(Rows, grid.GetLength(0));
            Assert.Equal(Columns, grid.GetLength(1));
            // Both points at (5, 0) land in row 0, column 250, which gives a count of 2.
            Assert.Equal(1, grid[0, 0]);
            Assert.Equal(2, grid[0, Columns / 2]);
            Assert.Equal(1, grid[Rows - 1, Columns - 1]);

            // The second call must reuse the same array rather than allocate a new one. It must
            // also clear the old counts: neither new point falls in column 250, so that cell must
            // read 0.
            double[,] reused = grid;
            GenerateHistogram.getHistogramGrid(ref grid, new List<double> { 0, 10 }, new List<double> { 0, 10 });
            Assert.Same(reused, grid);
            Assert.Equal(0, grid[0, Columns / 2]);
        }

        [Fact]
        public void HistogramsSumOnlyTheCellsBetweenTheMarkers()
        {
            // Two rows at Y 0 and 1, four columns at X 0 to 3; each cell holds 10 * row + column.
            double[,] grid = { { 0, 1, 2, 3 }, { 10, 11, 12, 13 } };

            // The expected map holds only row 1's values for columns 1 and 2. Row 0 and columns 0
            // and 3 therefore fall outside the markers.
            Dictionary<double, double> x = GenerateHistogram.UpdateXHistogram(0, 4, 0, 2, 2, 1, 1, 1, grid, 0);
            Assert.Equal(new Dictionary<double, double> { { 1, 11 }, { 2, 12 } }, x);

            // There is a single entry, keyed by row 0's Y of 0, with the value 3, so row 1 falls
            // outside the markers.
            Dictionary<double, double> y = GenerateHistogram.UpdateYHistogram(0, 4, 0, 2, 1, 2, 0, 0.5, grid, 0);
            Assert.Equal(new Dictionary<double, double> { { 0, 3 } }, y);
        }

        [Fact]
        public void SelectingABarTellsTheChartToRedraw()
        {
            MyMetadata metadata = new MyMetadata();
            List<string> changed = new List<string>();
            metadata.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // One assignment must raise exactly one notice, named after the property.
            metadata.IsSelected = true;
            Assert.Equal(new[] { "IsSelected" }, changed);
        }

        /// <summary>
        /// The third argument, 4, equals the sum of the weights, 3 + 1, and the results are
        /// compared to 10 decimal places.
        /// </summary>
        [Fact]
        public void WeightedStdMatchesAHandWorkedValue()
        {
            // Mean (3 * 0 + 1 * 10) / 4 = 2.5; variance (3 * 6.25 + 1 * 56.25) / 4 = 18.75.
            Assert.Equal(System.Math.Sqrt(18.75), MathFunctions.Weighted_Std(new List<double> { 0, 10 }, new List<double> { 3, 1 }, 4), 10);
        }
    }
}
