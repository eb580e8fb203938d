// Stand-in for SciChart: point markers, which keep their look, and the render-context
// interfaces a custom marker draws through.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SciChart.Drawing.Common;

namespace SciChart.Charting.Visuals.PointMarkers
{
    public interface IPointMarker
    {
    }

    public abstract class BasePointMarker : FrameworkElement, IPointMarker
    {
        public Color Fill { get; set; }
        public Color Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public bool AntiAliasing { get; set; }

        // Draws the marker at each centre; the built-in markers draw nothing, and nothing here calls it.
        public virtual void Draw(IRenderContext2D context, IEnumerable<Point> centers)
        {
        }
    }

    public class EllipsePointMarker : BasePointMarker
    {
    }

    public class SquarePointMarker : BasePointMarker
    {
    }

    public class CrossPointMarker : BasePointMarker
    {
    }

    public class XPointMarker : BasePointMarker
    {
    }

    public class TrianglePointMarker : BasePointMarker
    {
    }

    public class InvertedTrianglePointMarker : BasePointMarker
    {
    }
}

namespace SciChart.Drawing.Common
{
    public interface IBrush2D
    {
    }

    public interface IPen2D
    {
    }

    public interface IRenderContext2D
    {
        IBrush2D CreateBrush(Color color);
        IPen2D CreatePen(Color color, bool antiAliasing, float strokeThickness, double opacity, double[] strokeDashArray, PenLineCap strokeEndLineCap);
        void FillPolygon(IBrush2D brush, IEnumerable<Point> points);
        void DrawLines(IPen2D pen, IEnumerable<Point> points);
    }
}
