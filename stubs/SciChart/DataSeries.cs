// Stand-in for SciChart: data series, which keep the points they are given, and the series
// info that a hit test gives back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }
        int Count { get; }
        IList XValues { get; }
        IList YValues { get; }

        // Boxed doubles, NaN while the series is empty.
        IComparable XMin { get; }
        IComparable XMax { get; }
        IComparable YMin { get; }
        IComparable YMax { get; }
    }

    /// <summary>
    /// SciChart's IPointMetadata also extends INotifyPropertyChanged. This one declares only
    /// IsSelected, so an implementing class must declare and raise its change notices itself.
    /// </summary>
    public interface IPointMetadata
    {
        bool IsSelected { get; set; }
    }

    public class XyDataSeries<TX, TY> : IDataSeries
    {
        readonly List<TX> xValues;
        readonly List<TY> yValues;

        public XyDataSeries()
            : this(0)
        {
        }

        public XyDataSeries(int capacity)
        {
            xValues = new List<TX>(capacity);
            yValues = new List<TY>(capacity);
        }

        public string SeriesName { get; set; }

        // Kept only; points stay in the order they were appended either way.
        public bool AcceptsUnsortedData { get; set; }

        public int Count
        {
            get { return xValues.Count; }
        }

        public IList<TX> XValues
        {
            get { return xValues; }
        }

        public IList<TY> YValues
        {
            get { return yValues; }
        }

        IList IDataSeries.XValues
        {
            get { return xValues; }
        }

        IList IDataSeries.YValues
        {
            get { return yValues; }
        }

        public IComparable XMin
        {
            get { return Extent.Min(xValues); }
        }

        public IComparable XMax
        {
            get { return Extent.Max(xValues); }
        }

        public IComparable YMin
        {
            get { return Extent.Min(yValues); }
        }

        public IComparable YMax
        {
            get { return Extent.Max(yValues); }
        }

        public void Append(TX x, TY y)
        {
            xValues.Add(x);
            yValues.Add(y);
        }

        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            List<TX> xs = x.ToList();
            List<TY> ys = y.ToList();
            if (xs.Count != ys.Count)
            {
                throw new ArgumentException("X and Y must hold the same number of values.");
            }
            xValues.AddRange(xs);
            yValues.AddRange(ys);
        }
    }

    public class XyDataSeries<T> : XyDataSeries<T, T>
    {
    }

    // A grid of values, with a mapping from column index to X and from row index to Y. The
    // grid is indexed [row, column].
    public class Heatmap2DArrayDataSeries<TX, TY, TZ> : IDataSeries
    {
        readonly TZ[,] grid;
        readonly Func<int, TX> xMapping;
        readonly Func<int, TY> yMapping;

        public Heatmap2DArrayDataSeries(TZ[,] grid, Func<int, TX> xMapping, Func<int, TY> yMapping)
        {
            this.grid = grid;
            this.xMapping = xMapping;
            this.yMapping = yMapping;
        }

        public string SeriesName { get; set; }

        // One point per column.
        public int Count
        {
            get { return grid.GetLength(1); }
        }

        public IList XValues
        {
            get { return Enumerable.Range(0, grid.GetLength(1)).Select(xMapping).ToList(); }
        }

        public IList YValues
        {
            get { return Enumerable.Range(0, grid.GetLength(0)).Select(yMapping).ToList(); }
        }

        public IComparable XMin
        {
            get { return Extent.Min(XValues); }
        }

        public IComparable XMax
        {
            get { return Extent.Max(XValues); }
        }

        public IComparable YMin
        {
            get { return Extent.Min(YValues); }
        }

        public IComparable YMax
        {
            get { return Extent.Max(YValues); }
        }
    }

    // Smallest and largest value as a boxed double, skipping NaN; NaN when there is none.
    static class Extent
    {
        public static IComparable Min(IEnumerable values)
        {
            return Find(values, (a, b) => a < b);
        }

        public static IComparable Max(IEnumerable values)
        {
            return Find(values, (a, b) => a > b);
        }

        static double Find(IEnumerable values, Func<double, double, bool> better)
        {
            double result = double.NaN;
            foreach (object value in values)
            {
                double v = Convert.ToDouble(value);
                if (double.IsNaN(result) || better(v, result))
                {
                    result = v;
                }
            }
            return result;
        }
    }
}

namespace SciChart.Charting.Model.ChartData
{
    public class SeriesInfo
    {
        internal SeriesInfo(IComparable xValue, IComparable yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public IComparable XValue { get; private set; }
        public IComparable YValue { get; private set; }
    }
}
