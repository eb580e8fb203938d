// Stand-in for SciChart: renderable series, which keep their data series and settings and
// answer hit tests from the data; nothing is drawn. Also the fill palette provider interface.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public enum SpacingMode
    {
        Absolute
    }

    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
        Color Stroke { get; set; }
        bool IsVisible { get; set; }
        bool IsSelected { get; set; }
        string YAxisId { get; set; }

        HitTestInfo VerticalSliceHitTest(Point rawPoint, bool interpolate);
        SeriesInfo GetSeriesInfo(HitTestInfo hitTestInfo);
    }

    // The data point found by a hit test, if any.
    public class HitTestInfo
    {
        internal bool IsHit;
        internal IComparable XValue;
        internal IComparable YValue;
    }

    public abstract class BaseRenderableSeries : Control, IRenderableSeries
    {
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(int), typeof(BaseRenderableSeries), new PropertyMetadata(1));

        public int StrokeThickness
        {
            get { return (int)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public IDataSeries DataSeries { get; set; }
        public Color Stroke { get; set; }
        public bool IsSelected { get; set; }
        public string YAxisId { get; set; } = NumericAxis.DefaultAxisId;
        public bool AntiAliasing { get; set; }
        public IPointMarker PointMarker { get; set; }
        public double[] StrokeDashArray { get; set; }

        // Hides UIElement.IsVisible: whether the series is shown, settable, true by default.
        public new bool IsVisible { get; set; } = true;

        // Set by the surface the series is added to; its X axis turns pixels into data.
        internal SciChartSurface Surface { get; set; }

        // The data point whose X is nearest to the pixel's X; interpolate is not honoured.
        public HitTestInfo VerticalSliceHitTest(Point rawPoint, bool interpolate)
        {
            HitTestInfo result = new HitTestInfo();
            if (DataSeries == null || Surface == null || Surface.XAxis == null)
            {
                return result;
            }
            double x = Convert.ToDouble(Surface.XAxis.GetDataValue(rawPoint.X));
            int nearest = -1;
            double bestDistance = double.PositiveInfinity;
            for (int i = 0; i < DataSeries.Count; i++)
            {
                double distance = Math.Abs(Convert.ToDouble(DataSeries.XValues[i]) - x);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    nearest = i;
                }
            }
            if (nearest >= 0)
            {
                result.IsHit = true;
                result.XValue = (IComparable)DataSeries.XValues[nearest];
                result.YValue = (IComparable)DataSeries.YValues[nearest];
            }
            return result;
        }

        // Null when the hit test found no point.
        public SeriesInfo GetSeriesInfo(HitTestInfo hitTestInfo)
        {
            return hitTestInfo.IsHit ? new SeriesInfo(hitTestInfo.XValue, hitTestInfo.YValue) : null;
        }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries
    {
    }

    public class XyScatterRenderableSeries : BaseRenderableSeries
    {
    }

    public class FastMountainRenderableSeries : BaseRenderableSeries
    {
        public Brush Fill { get; set; }
        public double ZeroLineY { get; set; }
    }

    public class StackedColumnRenderableSeries : BaseRenderableSeries
    {
        public Brush Fill { get; set; }
        public double DataPointWidth { get; set; }
        public string StackedGroupId { get; set; }
        public double Spacing { get; set; }
        public SpacingMode SpacingMode { get; set; }
    }

    public class FastHeatMapRenderableSeries : BaseRenderableSeries
    {
        public LinearGradientBrush ColorMap { get; set; }
    }
}

namespace SciChart.Charting.Visuals.PaletteProviders
{
    public interface IFillPaletteProvider
    {
        void OnBeginSeriesDraw(IRenderableSeries rSeries);

        // A brush for the point at index, or null to keep the series fill.
        Brush OverrideFillBrush(IRenderableSeries rSeries, int index, IPointMetadata metadata);
    }
}
