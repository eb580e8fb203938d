// Stand-in for SciChart: the chart surface and its overview strip. The surface holds axes,
// series, annotations and a modifier, sizes its axes' coordinate calculators, zooms to the data
// extent and exports itself as a picture; it draws no chart.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core;
using SciChart.Core.Framework;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals
{
    public class SciChartSurface : Control
    {
        public SciChartSurface()
        {
            XAxes = new ObservableCollection<IAxis>();
            YAxes = new ObservableCollection<IAxis>();
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            Annotations = new ObservableCollection<AnnotationBase>();

            // An axis or series keeps the last surface it was added to.
            XAxes.CollectionChanged += (sender, e) => AttachAxes(e.NewItems, true);
            YAxes.CollectionChanged += (sender, e) => AttachAxes(e.NewItems, false);
            RenderableSeries.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (BaseRenderableSeries series in e.NewItems.OfType<BaseRenderableSeries>())
                    {
                        series.Surface = this;
                    }
                }
            };
        }

        // Kept only: no key is checked.
        internal static string RuntimeLicenseKey { get; private set; }

        public static void SetRuntimeLicenseKey(string key)
        {
            RuntimeLicenseKey = key;
        }

        public ObservableCollection<IAxis> XAxes { get; }
        public ObservableCollection<IAxis> YAxes { get; }
        public ObservableCollection<IRenderableSeries> RenderableSeries { get; }
        public ObservableCollection<AnnotationBase> Annotations { get; }
        public string ChartTitle { get; set; }
        public ChartModifierBase ChartModifier { get; set; }
        public double MaxFrameRate { get; set; }

        public IAxis XAxis
        {
            get { return XAxes.FirstOrDefault(); }
        }

        public IAxis YAxis
        {
            get { return YAxes.FirstOrDefault(); }
        }

        public IEnumerable<IRenderableSeries> SelectedRenderableSeries
        {
            get { return RenderableSeries.Where(series => series != null && series.IsSelected); }
        }

        // The plot area is the whole surface, so pixel positions are taken against the surface.
        public UIElement GridLinesPanel
        {
            get { return this; }
        }

        public UIElement ModifierSurface
        {
            get { return this; }
        }

        // Nothing is drawn, so there is nothing to hold back.
        public IUpdateSuspender SuspendUpdates()
        {
            return new UpdateSuspender();
        }

        // Each axis gets the extent of the data of the visible series on it: X axes take series
        // on the default X axis (series have no X axis of their own), Y axes those with a matching
        // YAxisId. An axis with no data on it keeps its range.
        public void ZoomExtents()
        {
            List<IRenderableSeries> visible = RenderableSeries
                .Where(series => series != null && series.IsVisible && series.DataSeries != null)
                .ToList();
            foreach (IAxis axis in XAxes)
            {
                IEnumerable<IRenderableSeries> onAxis = axis.Id == NumericAxis.DefaultAxisId ? visible : Enumerable.Empty<IRenderableSeries>();
                ZoomToExtent(axis, onAxis.Select(series => series.DataSeries.XMin), onAxis.Select(series => series.DataSeries.XMax));
            }
            foreach (IAxis axis in YAxes)
            {
                List<IRenderableSeries> onAxis = visible.Where(series => series.YAxisId == axis.Id).ToList();
                ZoomToExtent(axis, onAxis.Select(series => series.DataSeries.YMin), onAxis.Select(series => series.DataSeries.YMax));
            }
        }

        // Writes the surface, at the size it is laid out, as a PNG or BMP file. The last argument
        // has no effect here.
        public void ExportToFile(string fileName, ExportType exportType, bool option)
        {
            int width = (int)Math.Ceiling(ActualWidth);
            int height = (int)Math.Ceiling(ActualHeight);
            DrawingVisual picture = new DrawingVisual();
            using (DrawingContext context = picture.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(this), null, new Rect(0, 0, width, height));
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(picture);

            BitmapEncoder encoder = exportType == ExportType.Bmp ? (BitmapEncoder)new BmpBitmapEncoder() : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }

        void AttachAxes(System.Collections.IList axes, bool isXAxis)
        {
            if (axes == null)
            {
                return;
            }
            foreach (NumericAxis axis in axes.OfType<NumericAxis>())
            {
                axis.Surface = this;
                axis.IsXAxis = isXAxis;
            }
        }

        static void ZoomToExtent(IAxis axis, IEnumerable<IComparable> mins, IEnumerable<IComparable> maxes)
        {
            double min = mins.Select(value => Convert.ToDouble(value)).Where(value => !double.IsNaN(value)).DefaultIfEmpty(double.NaN).Min();
            double max = maxes.Select(value => Convert.ToDouble(value)).Where(value => !double.IsNaN(value)).DefaultIfEmpty(double.NaN).Max();
            if (!double.IsNaN(min) && !double.IsNaN(max))
            {
                axis.VisibleRange = new DoubleRange(min, max);
            }
        }

        sealed class UpdateSuspender : IUpdateSuspender
        {
            public void Dispose()
            {
            }
        }
    }

    // The strip under a chart that shows and selects its X range; it keeps both and draws nothing.
    public class SciChartOverview : Control
    {
        public static readonly DependencyProperty ParentSurfaceProperty =
            DependencyProperty.Register("ParentSurface", typeof(SciChartSurface), typeof(SciChartOverview));

        public static readonly DependencyProperty SelectedRangeProperty =
            DependencyProperty.Register("SelectedRange", typeof(IRange), typeof(SciChartOverview));

        public SciChartSurface ParentSurface
        {
            get { return (SciChartSurface)GetValue(ParentSurfaceProperty); }
            set { SetValue(ParentSurfaceProperty, value); }
        }

        public IRange SelectedRange
        {
            get { return (IRange)GetValue(SelectedRangeProperty); }
            set { SetValue(SelectedRangeProperty, value); }
        }
    }
}
