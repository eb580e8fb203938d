// Stand-in for SciChart: numeric axes, their range-changed event and the coordinate
// calculator. An axis keeps its settings and its visible range; it draws no ticks.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Numerics.CoordinateCalculators;
using SciChart.Charting.Visuals.Events;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    /// <summary>
    /// Lacks the Bottom and Default values that SciChart's AxisAlignment has.
    /// </summary>
    public enum AxisAlignment
    {
        Left,
        Right,
        Top
    }

    /// <summary>
    /// Only Never here; SciChart's AutoRange also has Once and Always.
    /// </summary>
    public enum AutoRange
    {
        Never
    }

    /// <summary>
    /// Only E here; SciChart's ScientificNotation also has None, Normalized and LogarithmicBase.
    /// </summary>
    public enum ScientificNotation
    {
        E
    }

    public interface IAxis
    {
        string Id { get; set; }
        string AxisTitle { get; set; }
        System.Windows.Visibility Visibility { get; set; }
        IRange VisibleRange { get; set; }
        IRange VisibleRangeLimit { get; set; }
        string TextFormatting { get; set; }
        double MajorDelta { get; set; }
        double MinorDelta { get; set; }
        bool AutoTicks { get; set; }
        bool IsLabelCullingEnabled { get; set; }
        AutoRange AutoRange { get; set; }
        bool IsLogarithmicAxis { get; }

        event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;

        ICoordinateCalculator<double> GetCurrentCoordinateCalculator();
        IComparable GetDataValue(double pixelCoordinate);
    }

    public class NumericAxis : Control, IAxis
    {
        internal const string DefaultAxisId = "DefaultAxisId";

        IRange visibleRange = new DoubleRange(0, 10);

        public string Id { get; set; } = DefaultAxisId;
        public string AxisTitle { get; set; }
        public string TextFormatting { get; set; }
        public double MajorDelta { get; set; }
        public double MinorDelta { get; set; }
        public bool AutoTicks { get; set; }
        public bool IsLabelCullingEnabled { get; set; }
        public AutoRange AutoRange { get; set; }
        public AxisAlignment AxisAlignment { get; set; }
        public Brush TickTextBrush { get; set; }
        public IRange VisibleRangeLimit { get; set; }

        // Set by the surface that holds the axis: its size gives the pixel span.
        internal SciChartSurface Surface { get; set; }
        internal bool IsXAxis { get; set; }

        public event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;

        public virtual bool IsLogarithmicAxis
        {
            get { return false; }
        }

        // Raises VisibleRangeChanged on assignment; changing Min or Max of the range does not.
        public IRange VisibleRange
        {
            get { return visibleRange; }
            set
            {
                visibleRange = value;
                EventHandler<VisibleRangeChangedEventArgs> handler = VisibleRangeChanged;
                if (handler != null)
                {
                    handler(this, new VisibleRangeChangedEventArgs());
                }
            }
        }

        // Linear between the visible range and the surface's width (X) or height (Y, with the
        // maximum at the top).
        public ICoordinateCalculator<double> GetCurrentCoordinateCalculator()
        {
            double size = 0;
            if (Surface != null)
            {
                size = IsXAxis ? Surface.ActualWidth : Surface.ActualHeight;
            }
            return new LinearCoordinateCalculator(Convert.ToDouble(visibleRange.Min), Convert.ToDouble(visibleRange.Max), size, !IsXAxis);
        }

        public IComparable GetDataValue(double pixelCoordinate)
        {
            return GetCurrentCoordinateCalculator().GetDataValue(pixelCoordinate);
        }
    }
}

namespace SciChart.Charting.Visuals.Axes.LogarithmicAxis
{
    // Keeps its base and notation; it maps coordinates linearly like NumericAxis.
    public class LogarithmicNumericAxis : NumericAxis
    {
        /// <summary>
        /// Starts at 0 in this stub, while SciChart's logarithmic axis defaults to base 10.
        /// </summary>
        public double LogarithmicBase { get; set; }
        public ScientificNotation ScientificNotation { get; set; }

        public override bool IsLogarithmicAxis
        {
            get { return true; }
        }
    }
}

namespace SciChart.Charting.Visuals.Events
{
    /// <summary>
    /// Carries nothing here, whereas SciChart's arguments give the old and new visible range.
    /// </summary>
    public class VisibleRangeChangedEventArgs : EventArgs
    {
    }
}

namespace SciChart.Charting.Numerics.CoordinateCalculators
{
    public interface ICoordinateCalculator<T>
    {
        double GetCoordinate(T dataValue);
        T GetDataValue(double pixelCoordinate);
    }

    class LinearCoordinateCalculator : ICoordinateCalculator<double>
    {
        readonly double min;
        readonly double max;
        readonly double size;
        readonly bool flipped;

        public LinearCoordinateCalculator(double min, double max, double size, bool flipped)
        {
            this.min = min;
            this.max = max;
            this.size = size;
            this.flipped = flipped;
        }

        public double GetCoordinate(double dataValue)
        {
            double fraction = (dataValue - min) / (max - min);
            return (flipped ? 1 - fraction : fraction) * size;
        }

        public double GetDataValue(double pixelCoordinate)
        {
            double fraction = pixelCoordinate / size;
            return min + (flipped ? 1 - fraction : fraction) * (max - min);
        }
    }
}
