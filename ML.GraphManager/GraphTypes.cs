/*
 * Defines shared option types for the graphs: enums for annotation and series kinds, point shapes,
 * axis scale and side, plain field holders for a curve's style, an axis and autoscaling, a list of
 * WPF points, and a string extension that normalises names.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ML.GraphManager
{
    public enum AnnotationType
    {
        None,
        Box,
        Vertical,
        LineAnnotation,
        LineAndBoxAnnotation,
        LineSeries,
        ScatterSeries,
        Histogram,
        SmoothedColorDensitySeries,
        BarSeries
    }

    public enum PointShape
    {
        Plus,
        Disc,
        Cross,
        Triangle,
        TriangleDown,
        XCross,
        Square,
        Ellipse,
        ScatterPoint,
        Diamond
    }

    public enum InitialGraphType
    {
        LineSeries,
        ScatterSeries,
        Histogram,
        SmoothedColorDensitySeries
    }

    public enum AxisNumericType
    {
        Linear,
        Logarithmic
    }

    public enum Alignment
    {
        Left,
        Right
    }

    /// <summary>
    /// How AddSeries draws a curve.
    /// </summary>
    public class CurveStyle
    {
        public AnnotationType annotationType;
        public bool IsSorted;
        public Color color;
        public bool Fill;
        /// <summary>
        /// Being a byte, opacity ranges from 0 to 255.
        /// </summary>
        public byte Opacity;
        public PointShape pointMarker;
        public double[] dashArray;
        /// <summary>
        /// This selects, by index, the Y axis that the curve is drawn against.
        /// </summary>
        public int YAxisIndex;
    }

    public class AxisInfo
    {
        public Color color;
        public AxisNumericType type;
        public Alignment alignment;
        public string name;
        public string format;
    }

    public class AutoScaleInfo
    {
        public double windowWidth;
        public bool isPositive;
    }

    /// <summary>
    /// Adds nothing to List&lt;Point&gt;; it only gives that list a name of its own.
    /// </summary>
    public class PointList : List<Point>
    {
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Lower case without underscores, so that graph names match ignoring both.
        /// </summary>
        public static string IgnoreCase_Underscores(this string text)
        {
            // Example: "Graph_Name" becomes "graphname". ToLower follows the current culture, and
            // a null text throws.
            return text.ToLower().Replace("_", "");
        }
    }
}
