/*
 * Wraps a SciChart surface and a companion overview chart in a WPF user control that implements
 * IGraph. Curves arrive through Draw (the main curve in series slot 0), AddAnnotation, AddSeries
 * and AddPoint, and the ScaleHandling methods fit the axes to them. In colour-density mode the
 * points are binned once into a 260 by 500 grid cached in InitialGrid and InitialHistogramGrid.
 * Each later change of the X visible range re-samples that cache through VisibleRangeChanged,
 * AdjustPointsInDrawing and DrawColorGradedGraph. The firstRun, AutoscaleRunning and IsZooming
 * flags decide whether a range change came from the user, and annotationNames mirrors
 * sciChart.Annotations by position. Extra Y axes are matched to series by Id strings:
 * "DefaultAxisId" for index 0 and the index as text otherwise.
 */
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting.Numerics.CoordinateCalculators;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Axes.LogarithmicAxis;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Framework;
using SciChart.Data.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Shapes;

using SciChartContract;
using SciChart.Core;
using System.Windows.Media;
using System.Drawing;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Model.DataSeries;
namespace ML.GraphManager
{
    internal partial class SciChartGraph : System.Windows.Controls.UserControl, IGraph
    {
        /// <summary>
        /// A static constructor runs once, before the first instance is built, so the runtime key
        /// is registered before InitializeComponent creates any chart surface of this control.
        /// </summary>
        static SciChartGraph()
        {
            SciChartSurface.SetRuntimeLicenseKey("<SCICHART_LICENSE_KEY>");
        }

        #region properties
        public String GraphTitle 
        {
            get
            {
                // Passes straight through to the chart; setting DisplayTitle to false blanks the
                // same property.
                return sciChart.ChartTitle;
            }
            set
            {
                sciChart.ChartTitle = value;
            }
        }

        public string XUnit
        {
            get
            {
                // Index 0 is the primary X axis. Index 1 is the secondary axis, whose range is
                // kept at the primary range times X2Factor.
                return sciChart.XAxes[0].AxisTitle;
            }

            set
            {
                sciChart.XAxes[0].AxisTitle = value;
            }
        }

        public string YUnit
        {
            get
            {
                // YAxis is the default Y axis only; axes added through AddYAxis keep their own
                // titles, set through SetYAxesTitle.
                return sciChart.YAxis.AxisTitle;
            }

            set
            {
                sciChart.YAxis.AxisTitle = value;
            }
        }

        public string X2Unit
        {
            get
            {
                return sciChart.XAxes[1].AxisTitle;
            }

            set
            {
                // Null hides the secondary axis and returns before the title is touched, so the
                // getter still returns whatever title was set before.
                if (value == null)
                {
                    sciChart.XAxes[1].Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                // Any non-null value, the empty string included, makes the axis visible.
                // AdjustPointsInDrawing, AddColoringAnnotation and SetAxes test this Visibility to
                // decide whether the secondary axis is in use.
                sciChart.XAxes[1].Visibility = System.Windows.Visibility.Visible;
                sciChart.XAxes[1].AxisTitle = value;
            }
        }

        /// <summary>
        /// Multiplier from primary to secondary X units. Example: primary range 0..10 with factor
        /// 2.5 gives a secondary range of 0..25. Starts at 1, so both axes match until it is set.
        /// </summary>
        private double x2Factor = 1;
        public double X2Factor
        {
            get { return x2Factor; }
            set
            {
                x2Factor = value;
                // A NaN factor is stored but does not move the secondary range. Later sync points
                // in VisibleRangeChanged and AdjustPointsInDrawing multiply by it without this
                // check.
                if(!double.IsNaN(x2Factor))
                    sciChart.XAxes[1].VisibleRange.SetMinMax((double)sciChart.XAxes[0].VisibleRange.Min * x2Factor, (double)sciChart.XAxes[0].VisibleRange.Max * x2Factor);
            }
        }

        /// <summary>
        /// Switches Y autoscaling to the raw data extent and selects the density modifiers in
        /// EnableZoomEvent. In AdjustPointsInDrawing it also keeps the binned counts as the
        /// histogram instead of calling GenerateHistogram.
        /// </summary>
        private bool isColorGraded;
        public bool IsColorGraded
        {
            get { return isColorGraded; }
            set
            {
                isColorGraded = value;
                // Each assignment appends one more series; nothing already in the collection is
                // removed. Draw and AdjustPointsInDrawing only ever act on slot 0, so the appended
                // series reaches slot 0 only when the collection was empty.
                if (isColorGraded)
                    sciChart.RenderableSeries.Add(new FastHeatMapRenderableSeries());
                else
                {
                    sciChart.RenderableSeries.Add(new FastLineRenderableSeries());
                }
            }
        }

        private bool isPeriodic;
        public bool IsPeriodic
        {
            get
            {
                return isPeriodic;
            }

            set
            {
                isPeriodic = value;
                // Periodic mode tiles the data along X and re-samples it on every scroll. The
                // overview and its grid row are collapsed, and Draw leaves the X range and its
                // limit unset on the first draw.
                if (isPeriodic)
                {
                    this.sciChartOverview.Visibility = System.Windows.Visibility.Collapsed;
                    this.grid.RowDefinitions[1].Height = new GridLength(0);
                }
                else
                {
                    // Only the overview is shown again here; the row height stays at 0 until
                    // ChangeOverviewVisibility(true) restores it to Auto.
                    this.sciChartOverview.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Width-to-height ratio read by ApplyAutoScale. It defaults to 0, which is not NaN, so
        /// ApplyAutoScale takes its aspect-padding branch unless NaN is assigned explicitly.
        /// </summary>
        private double desiredAspectRatio;
        public double DesiredAspectRatio
        {
            get
            {
                return this.desiredAspectRatio;
            }

            set
            {
                this.desiredAspectRatio = value;
            }
        }

        public bool DisplayTitle
        {
            set
            {
                // Write-only; true leaves the current title in place, and there is no way to bring
                // back a blanked title through this property.
                if (!value)
                {
                    sciChart.ChartTitle = "";
                }
            }
        }

        /// <summary>
        /// Attached to the primary X axis by Draw and AddAnnotation. ApplyAutoScale and
        /// Refresh(info) hold AutoscaleRunning true while they move the range, so only other range
        /// changes, such as zoom, pan and wheel, ask the owner to stop autoscaling. Before the
        /// first draw, firstRun suppresses the request.
        /// </summary>
        private void VisibleRangeChanged(object sender, SciChart.Charting.Visuals.Events.VisibleRangeChangedEventArgs e)
        {
            if (!AutoscaleRunning && !firstRun)
                OnStopAutoScalingRequestedByGraph(sender, e);

            // In periodic density mode the cached grid is re-sampled for the new X window. The Y
            // span stays at the full raw data extent from InitialY, whatever the Y axis shows.
            if (!firstRun && IsPeriodic)
            {
                double xMin = (double)(sciChart.XAxes[0].VisibleRange.Min);
                double xMax = (double)(sciChart.XAxes[0].VisibleRange.Max);
                double yMin = InitialY.Min();
                double yMax = InitialY.Max();

                // Needs slot 0 to hold a data series, because its name is what
                // DrawColorGradedGraph uses to find the heat map to update rather than replace.
                if ((sciChart.RenderableSeries[0].DataSeries != null) && isPeriodic)
                {
                    string currentCurveName = sciChart.RenderableSeries[0].DataSeries.SeriesName;
                    AdjustPointsInDrawing(currentCurveName, InitialX, InitialY, xMin, xMax, yMin, yMax, 0, 0);
                    
                }
            }

            // Keeps the secondary axis in step with the primary one. Example: a new primary range
            // of 2..4 with x2Factor 1000 gives 2000..4000.
            if (X2Unit != null)
                sciChart.XAxes[1].VisibleRange.SetMinMax((double)sciChart.XAxes[0].VisibleRange.Min * x2Factor, (double)sciChart.XAxes[0].VisibleRange.Max * x2Factor);
        }

        public bool LightTheme
        {
            get
            {
                return lightTheme;
            }

            set
            {
                lightTheme = value;
                // themeIdx is the GraphTheme value used as an index into ThemeManager.AllThemes,
                // the same position SetGraphTheme computes. The enum order must therefore follow
                // that list.
                if (lightTheme)
                    themeIdx = (int)GraphTheme.BrightSpark;
                else
                    themeIdx = (int)GraphTheme.ExpressionDark;
                // Both the main chart and the overview receive the same theme. The lightTheme
                // field also picks Draw's default stroke: black on light, white on dark.
                ThemeManager.SetTheme(sciChart, ThemeManager.AllThemes[themeIdx]);
                ThemeManager.SetTheme(sciChartOverview, ThemeManager.AllThemes[themeIdx]);
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Starts at BrightSpark, but the theme is only applied when LightTheme is assigned or
        /// SetGraphTheme runs.
        /// </summary>
        private int themeIdx = (int)GraphTheme.BrightSpark;
        private bool lightTheme;
        /// <summary>
        /// True until the first draw has fitted the axes. Clear() always resets it, and Clear(name)
        /// resets it when exactly one curve matched. While it is true, Refresh, RefreshDynamically
        /// and GetMouseCoordinates do nothing, and VisibleRangeChanged raises no stop request.
        /// </summary>
        private bool firstRun = true;

        /// <summary>
        /// Mode switch for AdjustPointsInDrawing. False makes it build the grid caches from raw
        /// points; true makes it sample the caches for the current view. Callers set false, build,
        /// and restore true.
        /// </summary>
        private bool IsFirstDrawFinished = true;
        /// <summary>
        /// Unsorted copies of the most recent points given to Draw or a non-line AddAnnotation.
        /// Density building, periodic re-sampling and colour-graded autoscale all read whichever
        /// set was stored last.
        /// </summary>
        public volatile List<double> InitialX = null;
        public volatile List<double> InitialY = null;
        List<string> annotationNames = new List<string>();
        /// <summary>
        /// Grid resolution: H_PARTITIONS columns along X and V_PARTITIONS rows along Y. Every grid
        /// here is indexed [row for Y, column for X].
        /// </summary>
        public const int H_PARTITIONS = 500;
        public const int V_PARTITIONS = 260;
        /// <summary>
        /// InitialGrid holds the normalised full-extent grid; InitialHistogramGrid is its histogram
        /// counterpart. CurrentHistogramGrid is the last grid sampled for a view, and
        /// getHistogramGrid hands it out.
        /// </summary>
        public double[,] InitialGrid = null;
        public double[,] InitialHistogramGrid = null;
        public double[,] CurrentHistogramGrid = null;
        public const int GAUSSIAN_STD_SIZE = 3;
        /// <summary>
        /// Raw data extents, refreshed by Draw and by AdjustPointsInDrawing's build step. Sampling
        /// maps each view cell back into the cached grid through these values.
        /// </summary>
        public double InitialHorizontalMax;
        public double InitialVerticalMax;
        public double InitialHorizontalMin;
        public double InitialVerticalMin;
        /// <summary>
        /// Each range carries a 1e-10 pad, so divisions stay finite when every value is equal.
        /// Example: X from 2 to 7 gives 5.0000000001.
        /// </summary>
        public double InitialHorizontalRange;
        public double InitialVerticalRange;
        /// <summary>
        /// Axis padding computed by GetGraphShift from the render size and aspect ratio. Draw,
        /// SetAxes and SetXAxesScaleLimits add it to X ranges; GetInitialGraphScale adds both
        /// values.
        /// </summary>
        public double xAxisShift = 0;
        public double yAxisShift = 0;

        /// <summary>
        /// Created once by AddMarkers and reused afterwards. Until then they are null, and
        /// GetMarkersLocation reports false by catching the resulting NullReferenceException.
        /// </summary>
        public HorizontalLineAnnotation HorizontalMarker1;
        public HorizontalLineAnnotation HorizontalMarker2;
        public VerticalLineAnnotation VerticalMarker1;
        public VerticalLineAnnotation VerticalMarker2;

      
        /// <summary>
        /// Starts true, so range changes before the first ApplyAutoScale completes are not taken as
        /// user actions.
        /// </summary>
        bool AutoscaleRunning = true;
        /// <summary>
        /// Set by SciChartGraph_VisibleRangeChanged when a user range change is seen after the
        /// first draw. While true, ApplyAutoScale and Refresh(info) return at once; UnzoomAll
        /// clears it.
        /// </summary>
        bool IsZooming = false;
        /// <summary>
        /// Holds the suspender from SuspendGraphUpdate(true) until SuspendGraphUpdate(false)
        /// disposes it.
        /// </summary>
        IUpdateSuspender updateSuspender = null;

        /// <summary>
        /// Every modifier starts disabled. The Enable methods replace one of these fields and call
        /// UpdateModifierGroup, which builds a new group from the current field values.
        /// </summary>
        MouseWheelZoomModifier mouseWheelZoomModifier = new MouseWheelZoomModifier() { IsEnabled = false };
        VerticalSliceModifier sliceModifier = new VerticalSliceModifier() { IsEnabled = false };
        ZoomExtentsModifier zoomExtentsModifier = new ZoomExtentsModifier() { IsEnabled = false };
        RubberBandXyZoomModifier rubberBandZoomModifier = new RubberBandXyZoomModifier() { IsEnabled = false, Visibility = Visibility.Collapsed };
        SeriesSelectionModifier seriesSelectionModifier = new SeriesSelectionModifier() { IsEnabled = false };
        ZoomPanModifier zoomPanModifier = new ZoomPanModifier() { IsEnabled = false };
        DataPointSelectionModifier dataPointSelectionModifier = new DataPointSelectionModifier() { IsEnabled = false };


        #endregion
        /// <summary>
        /// The right-click handler is attached once, here. The other mouse and range handlers are
        /// attached by the drawing methods, which detach them first.
        /// </summary>
        public SciChartGraph()
        {
            InitializeComponent();
            this.sciChart.PreviewMouseRightButtonUp += SciChartUC_PreviewMouseRightButtonUp;
        }

        /// <summary>
        /// Draws or replaces the main curve in series slot 0. Empty input is ignored. Colour
        /// density builds its own series, so the data assignment below is skipped for it.
        /// </summary>
        public void Draw(string curveName, double[] x, double[] y, InitialGraphType initialGraphType, System.Windows.Media.Color? color = null)
        {
            // Either array being empty leaves every field and series untouched. The two lengths
            // are not compared with each other.
            if (x.Length == 0 || y.Length == 0)
                return;

            // The unsorted copies are taken before sorting. The density build and periodic
            // re-sampling work from these copies, not from the sorted arrays.
            InitialX = x.ToList();
            InitialY = y.ToList();

            
            // x and y are passed by ref, so the sorted arrays feed the series and the range fit
            // below. The series is built without AcceptsUnsortedData, unlike the annotation series
            // elsewhere.
            SortData.Sort(ref x, ref y);
            var series = new XyDataSeries<double, double>(x.Length);
            series.Append(x, y);

            // Handlers are attached on the first draw, and again after Clear() resets firstRun.
            // Each is detached first, so it is never attached twice.
            if (firstRun)
            {
                this.sciChart.XAxes[0].VisibleRangeChanged -= VisibleRangeChanged;
                this.sciChart.XAxes[0].VisibleRangeChanged += VisibleRangeChanged;
                this.sciChart.PreviewMouseDown -= SciChartUC_PreviewMouseDown;
                this.sciChart.PreviewMouseDown += SciChartUC_PreviewMouseDown;
                this.sciChart.MouseMove -= SciChartUC_MouseMove;
                this.sciChart.MouseMove += SciChartUC_MouseMove;
                this.sciChart.PreviewMouseWheel -= OnStopAutoScalingRequestedByGraph;
                this.sciChart.PreviewMouseWheel += OnStopAutoScalingRequestedByGraph;
            }

            // Histograms keep a null colour, which the assignment further down turns into white.
            // Every other type defaults to black on a light theme and white on a dark one.
            if (!color.HasValue && initialGraphType != InitialGraphType.Histogram)
            {
                color = lightTheme ? Colors.Black : Colors.White;
            }

            double minX, maxX, minY, maxY;
            // Each case replaces slot 0 only when its series type differs, so repeated draws of
            // the same type reuse one series object. Slot 0 must already exist.
            switch (initialGraphType)
            {
                case InitialGraphType.Histogram:
                    if (sciChart.RenderableSeries[0].GetType() != typeof(FastMountainRenderableSeries))
                    {
                        sciChart.RenderableSeries.RemoveAt(0);
                        sciChart.RenderableSeries.Insert(0, new FastMountainRenderableSeries() { AntiAliasing = false });
                    }
                    break;
                case InitialGraphType.ScatterSeries:
                    if (this.sciChart.RenderableSeries[0].GetType() != typeof(XyScatterRenderableSeries))
                    {
                        this.sciChart.RenderableSeries.RemoveAt(0);
                        // The 2-pixel ellipse marker is what makes the scatter points visible;
                        // anti-aliasing is off, as for the other main-curve types.
                        this.sciChart.RenderableSeries.Insert(0, new XyScatterRenderableSeries() { AntiAliasing = false, PointMarker = new EllipsePointMarker() { Width = 2, Height = 2, Visibility = Visibility.Visible } });
                    }
                    break;
                case InitialGraphType.LineSeries:
                    if (this.sciChart.RenderableSeries[0].GetType() != typeof(FastLineRenderableSeries))
                    {
                        this.sciChart.RenderableSeries.RemoveAt(0);
                        this.sciChart.RenderableSeries.Insert(0, new FastLineRenderableSeries() { AntiAliasing = false });
                    }
                    break;
                // Density drawing first builds the caches from the full data extent, then samples
                // them. On the first run it samples the full extent and fixes the X range; later
                // it samples the current visible window, so an existing zoom survives a redraw.
                case InitialGraphType.SmoothedColorDensitySeries:
                    IsFirstDrawFinished = false;
                    minX = x.Min();
                    maxX = x.Max();
                    minY = y.Min();
                    maxY = y.Max();
                    AdjustPointsInDrawing(curveName, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                    IsFirstDrawFinished = true;
                    if (!firstRun)
                    {
                        minX = (double)sciChart.XAxes[0].VisibleRange.Min;
                        maxX = (double)sciChart.XAxes[0].VisibleRange.Max;
                        minY = (double)sciChart.YAxis.VisibleRange.Min;
                        maxY = (double)sciChart.YAxis.VisibleRange.Max;
                        AdjustPointsInDrawing(curveName, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                    }
                    else
                    {
                        AdjustPointsInDrawing(curveName, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                        firstRun = false;
                        // The range is widened by xAxisShift on both sides. The limit is pinned to
                        // it, so zoom and pan cannot leave the padded data extent.
                        sciChart.XAxes[0].VisibleRange.SetMinMax(minX - xAxisShift, maxX + xAxisShift);
                        sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                        ApplyAutoScale();
                    }
                    break;
            }

            // Density mode has already put its heat map in slot 0, so the XY series built above is
            // not used for it.
            if (initialGraphType != InitialGraphType.SmoothedColorDensitySeries)
            {
                // Suspending updates makes the data, stroke, visibility and range changes render
                // once, when the suspender is disposed at the end of the block.
                using (sciChart.SuspendUpdates())
                {
                    sciChart.RenderableSeries[0].DataSeries = series;
                    sciChart.RenderableSeries[0].Stroke = (color == null ? System.Windows.Media.Color.FromRgb(255, 255, 255) : color.Value);
                    sciChart.RenderableSeries[0].IsVisible = true;
                    if (firstRun)
                    {
                        // Periodic curves get no X range or limit, so the user can scroll past a
                        // single period.
                        if (!IsPeriodic)
                        {
                            sciChart.XAxes[0].VisibleRange.SetMinMax(x.Min() - xAxisShift, x.Max() + xAxisShift);
                            sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                        }

                        // Histograms skip autoscale because their callers, UpdateXHistogram and
                        // UpdateYHistogram, set both axis ranges right after drawing.
                        if (initialGraphType != InitialGraphType.Histogram)
                            ApplyAutoScale();
                        firstRun = false;
                    }
                }

                // Used for approximation
                InitialHorizontalMin = InitialX.Min();
                // These extents come from the unsorted copies, which hold the same values as the
                // sorted arrays. They must match the data that AdjustPointsInDrawing binned.
                InitialHorizontalMax = InitialX.Max();
                InitialHorizontalRange = InitialX.Max() - InitialX.Min() + 1e-10;
                InitialVerticalMin = InitialY.Min();
                InitialVerticalMax = InitialY.Max();
                InitialVerticalRange = InitialY.Max() - InitialY.Min() + 1e-10;
            }
            // Naming slot 0's data series lets GetCurve and the Show and Hide methods find it. In
            // density mode the heat map series was already given this name.
            sciChart.RenderableSeries[0].DataSeries.SeriesName = curveName;
        }

        /// <summary>
        /// Works in two modes, chosen by IsFirstDrawFinished. Building counts points into a fresh
        /// grid over the given box, converts the counts to a histogram where needed, normalises the
        /// result, and caches it together with the data extents. Sampling maps each cell of the
        /// given view box to a cell of the cached full-extent grid and passes the result to
        /// DrawColorGradedGraph. Sampling needs a build to have run first.
        /// </summary>
        private void AdjustPointsInDrawing(string curveName, List<double> InitialX, List<double> InitialY, double minX, double maxX, double minY, double maxY,
            double xShift = 0, double yShift = 0)
        {
            // Empty input returns before any grid is created, so the caches and
            // CurrentHistogramGrid keep their previous contents.
            if (InitialX.Count == 0 || InitialY.Count == 0)
                return;

            double max = 0;
            // The period is the data's X span. Outside periodic mode, period 1, offset 0 and
            // GridCount 1 reduce the tiling to a single copy with no shift.
            double period = !isPeriodic? 1 : InitialX.Max() - InitialX.Min();
            double rangeX = maxX - minX + 1e-10;
            double rangeY = maxY - minY + 1e-10;

            // _a and _b snap the view to whole periods. Example: data X 0..10 and view 15..32 give
            // period 10, _a 10, _b 40 and GridCount 3. The copies are then shifted by 10, 20 and
            // 30, covering 10..40.
            double _a = !isPeriodic? 0: Math.Floor(minX / period) * period;
            double _b = !isPeriodic? 0: Math.Ceiling(maxX / period) * period;

            int GridCount = !isPeriodic? 1 :Convert.ToInt32(Math.Ceiling((_b - _a) / period));

            int count = 1;
            // A fresh grid is made for every call. Cells that no data reaches stay 0.
            double[,] grid = new double[V_PARTITIONS, H_PARTITIONS];

            // Replaced on every call, sampling or building. In build mode no cell of it is
            // written, so it stays all zeros until a sampling call fills it.
            CurrentHistogramGrid = new double[V_PARTITIONS, H_PARTITIONS];
            /// Improving performance for sciChart periodic curves
            if (IsFirstDrawFinished)
            {
                if (isPeriodic)
                {
                    // Rows whose Y lies outside the data's Y extent are skipped and stay 0; inside
                    // the extent every column is filled, wrapping through the period.
                    for (int miy = 0; miy < V_PARTITIONS; miy++)
                    {
                        double currY = miy * rangeY / V_PARTITIONS + minY;
                        if (InitialVerticalMin <= currY && currY <= InitialVerticalMax)
                        {
                            for (int mix = 0; mix < H_PARTITIONS; mix++)
                            {
                                double currX = mix * rangeX / H_PARTITIONS + minX;
                                // Math.Round here, unlike the Floor used in the non-periodic
                                // branch. Example: data X 0..10 and currX −3 give restX −150.
                                int restX = (int)Math.Round(((currX - InitialHorizontalMin) * H_PARTITIONS / InitialHorizontalRange));
                                // The added multiple of H_PARTITIONS lifts a negative index before
                                // the modulo. Example: restX −150 with GridCount 2 becomes (−150 +
                                // 1500) % 500 = 350, the column for X 7, which is −3 shifted by
                                // one period of 10.
                                restX = (restX + (GridCount + count) * H_PARTITIONS) % H_PARTITIONS;

                                int ResY = (int)Math.Floor((currY - InitialVerticalMin) * V_PARTITIONS / InitialVerticalRange);
                                grid[miy, mix] = InitialGrid[ResY, restX];
                                CurrentHistogramGrid[miy, mix] = InitialHistogramGrid[ResY, restX];
                            }
                        }
                    }
                }
                else
                {
                    // Outside periodic mode, a cell is copied only when both its X and Y fall
                    // inside the data extent; every other cell stays 0.
                    for (int iy = 0; iy < V_PARTITIONS; iy++)
                    {
                        double currY = iy * rangeY / V_PARTITIONS + minY;
                        if (InitialVerticalMin <= currY && currY <= InitialVerticalMax)
                            for (int ix = 0; ix < H_PARTITIONS; ix++)
                            {
                                double currX = ix * rangeX / H_PARTITIONS + minX;
                                if (InitialHorizontalMin <= currX && currX <= InitialHorizontalMax)
                                {
                                    // Floor maps a view coordinate to a cache column. Example:
                                    // data X 0..10 and currX 5 give floor(2500 / 10.0000000001) =
                                    // 249, because the pad keeps the quotient just under 250.
                                    int resX = (int)Math.Floor((currX - InitialHorizontalMin) * H_PARTITIONS / InitialHorizontalRange);
                                    int resY = (int)Math.Floor((currY - InitialVerticalMin) * V_PARTITIONS / InitialVerticalRange);
                                    grid[iy, ix] = InitialGrid[resY, resX];
                                    CurrentHistogramGrid[iy, ix] = InitialHistogramGrid[resY, resX];
                                }
                            }

                    }
                }

                // The secondary axis is synced here because the heat map redraw can come from Draw
                // and AddAnnotation, not only from a range change.
                DrawColorGradedGraph(curveName, minX, maxX, minY, maxY, grid);

                if (sciChart.XAxes[1].Visibility == System.Windows.Visibility.Visible)
                    sciChart.XAxes[1].VisibleRange.SetMinMax((double)sciChart.XAxes[0].VisibleRange.Min * x2Factor, (double)sciChart.XAxes[0].VisibleRange.Max * x2Factor);
            }
            /// Initial Creation of Graph
            else
            {
                // Each point inside the Y box is counted once per period copy. The X test is
                // strict, so a copy lying exactly on minX or maxX is not counted.
                for (int j = 0; j < InitialX.Count; j++)
                {
                    if (InitialY[j] <= maxY & InitialY[j] >= minY)
                    {
                        // With a Y span of about a million or more, the 1e-10 pad is lost in rounding
                        // and maxY maps to V_PARTITIONS, so it is kept in the last row.
                        int yResult = Math.Min(V_PARTITIONS - 1, (int)((InitialY[j] - minY) * V_PARTITIONS / rangeY));
                        for (int numberOfPeriods = 0; numberOfPeriods < GridCount; numberOfPeriods++)
                        {
                            double newXValue = _a + period * numberOfPeriods + InitialX[j];
                            if (minX < newXValue && newXValue < maxX)
                            {
                                // Column index for a point copy. Example: box 0..10 and X 7.3 give
                                // (int)(3650 / 10.0000000001) = 364. The strict test above keeps
                                // it below H_PARTITIONS.
                                int xResult = (int)((newXValue - minX) * H_PARTITIONS / rangeX);
                                grid[yResult, xResult]++;

                            }
                        }

                    }
                }

                // Outside colour-graded mode GenerateHistogram replaces the counts here, before
                // they are cached. Colour-graded mode keeps them as its histogram.
                if (!isColorGraded) getHistogramGrid(ref grid);

                // InitialGrid is the same array object as grid; InitialHistogramGrid is a copy, so
                // the normalisation below divides each cell of each array once.
                InitialGrid = grid;

                InitialHistogramGrid = (double[,])grid.Clone();

                // Finds one maximum over both arrays, so both are scaled by the same divisor. If
                // every cell is 0, max stays 0 and each division gives NaN.
                for (int m = 0; m < V_PARTITIONS; m++)
                {
                    for (int n = 0; n < H_PARTITIONS; n++)
                    {
                        if (InitialGrid[m, n] > max)
                            max = InitialGrid[m, n];

                        if (InitialHistogramGrid[m, n] > max)
                            max = InitialHistogramGrid[m, n];
                    }
                }
                // Scales every cell into 0..1. The write back into grid lands in the same array
                // object as InitialGrid.
                for (int iy = 0; iy < V_PARTITIONS; iy++)
                {
                    for (int ix = 0; ix < H_PARTITIONS; ix++)
                    {
                        InitialGrid[iy, ix] /= max;
                        InitialHistogramGrid[iy, ix] /= max;
                        grid[iy, ix] = InitialGrid[iy, ix];

                    }
                }

                // Extents are stored after the build so that later sampling maps view cells into
                // this cache with the same ranges used for binning.
                InitialHorizontalMin = InitialX.Min();
                InitialHorizontalMax = InitialX.Max();
                InitialHorizontalRange = InitialX.Max() - InitialX.Min() + 1e-10;
                InitialVerticalMin = InitialY.Min();
                InitialVerticalMax = InitialY.Max();
                InitialVerticalRange = InitialY.Max() - InitialY.Min() + 1e-10;
            }
        }

        /// <summary>
        /// Returns its result through the ref grid. In colour-graded mode it hands back the last
        /// view-sampled grid; otherwise GenerateHistogram fills grid from the raw InitialX and
        /// InitialY.
        /// </summary>
        public void getHistogramGrid(ref double[,] grid)
        {
            if (isColorGraded)
            {
                if(xAxisShift==0)
                {
                    // The first use builds the caches by running AdjustPointsInDrawing on the full
                    // data extent. IsFirstDrawFinished is cleared so that the call takes the build
                    // branch, and it is restored after.
                    if (InitialHistogramGrid == null)
                    {
                        IsFirstDrawFinished = false;
                        // The nested AdjustPointsInDrawing call does not come back here, because
                        // its build step calls getHistogramGrid only outside colour-graded mode.
                        var CurrentCurveName = sciChart.RenderableSeries[0].DataSeries.SeriesName;
                        AdjustPointsInDrawing(CurrentCurveName, InitialX, InitialY, InitialX.Min(), InitialX.Max(), InitialY.Min(), InitialY.Max(), 0, 0);
                        IsFirstDrawFinished = true;
                    }
                    // grid becomes CurrentHistogramGrid, the array most recently assigned by
                    // AdjustPointsInDrawing, whether a build or a sampling call made it.
                    grid = CurrentHistogramGrid;
                }
                else
                {
                    // With a non-zero xAxisShift nothing is built. Until a first sampling call has
                    // made CurrentHistogramGrid, the caller's grid is left as passed.
                    if (CurrentHistogramGrid != null)
                        grid = CurrentHistogramGrid;
                } 
            }
            else
            {
                GenerateHistogram.getHistogramGrid(ref grid, InitialX, InitialY);
            }

        }

        /// <summary>
        /// Wraps a grid in a heat map series whose cell indices map back to data coordinates.
        /// Example: minX 0, maxX 10 and column 250 give X 5. Rows map the same way over minY..maxY.
        /// </summary>
        private void DrawColorGradedGraph(string curveName, double minX, double maxX, double minY, double maxY, double[,] grid)
        {
            double rangeX = maxX - minX;
            double rangeY = maxY - minY;
            var dataSeries = new Heatmap2DArrayDataSeries<double, double, double>(grid, ix => minX + ix * rangeX / H_PARTITIONS, iy => minY + iy * rangeY / V_PARTITIONS);
            LinearGradientBrush linear = new LinearGradientBrush();
            var heatRenderableSeries = new FastHeatMapRenderableSeries();
            // Gradient stops run from offset 0 to 0.7, with a fully transparent first stop.
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(200, 46, 139, 87), 0.1));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.MediumSeaGreen, 0.2));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.YellowGreen, 0.3));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Khaki, 0.4));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Goldenrod, 0.5));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Tomato, 0.6));
            linear.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(255, 47, 47), 0.7));
            heatRenderableSeries.ColorMap = linear;
            heatRenderableSeries.DataSeries = dataSeries;
            heatRenderableSeries.DataSeries.SeriesName = curveName;
            // A curve that already has this name keeps its renderable series and colour map and
            // only gets the new data. Otherwise slot 0 is replaced by the new heat map, which
            // needs slot 0 to exist.
            var curve = GetCurve(curveName);
            if (curve == null)
            {
                sciChart.RenderableSeries.RemoveAt(0);
                sciChart.RenderableSeries.Insert(0, heatRenderableSeries);
            }
            else
                curve.DataSeries = dataSeries;
        }

        /// <summary>
        /// Takes one of two paths. LineAnnotation draws a two-point line on the annotation layer,
        /// named name plus "Line"; x and y need at least two entries. Every other type becomes a
        /// renderable series named name, replacing any earlier one of that name except for the
        /// density map. It also resets the shared data copies and the mouse and range handlers, and
        /// autoscales the given Y axis.
        /// </summary>
        public void AddAnnotation(string name, AnnotationType annotationType, System.Windows.Media.Color color, bool fillArea, double[] x, double[] y, int _YAxisIndex = 0)
        {
            if (annotationType == AnnotationType.LineAnnotation)
            {
                double thickness = 3;
                // NaN coordinates become 0, so the line stays drawable.
                double x1 = double.IsNaN(x[0]) ? 0 : x[0];
                double x2 = double.IsNaN(x[1]) ? 0 : x[1];
                double y1 = double.IsNaN(y[0]) ? 0 : y[0];
                double y2 = double.IsNaN(y[1]) ? 0 : y[1];
                
                // annotationNames holds the names in the same order as sciChart.Annotations, so
                // IndexOf on a name gives the index into Annotations. Any annotation added outside
                // this list shifts those indices.
                if (!annotationNames.Contains(name + "Line"))
                {
                    var subLine = new LineAnnotation
                    {
                        Stroke = new SolidColorBrush(color),
                        AnnotationCanvas = AnnotationCanvas.AboveChart,
                        StrokeThickness = thickness,
                        X1 = x1,  //horizontal
                        X2 = x2,  //horizontal
                        Y1 = y1,  //vertical
                        Y2 = y2, //vertical
                        IsEditable = false,
                        Name = name + "Line",
                        YAxisId = getCurveYAxisId(_YAxisIndex)
                    };

                    annotationNames.Add(subLine.Name);
                    sciChart.Annotations.Add(subLine);

                }
                else
                {
                    // A repeat call only moves the end points. Colour, thickness and axis stay as
                    // they were when the line was first added.
                    sciChart.Annotations[annotationNames.IndexOf(name + "Line")].X1 = x1;  //horizontal
                    sciChart.Annotations[annotationNames.IndexOf(name + "Line")].X2 = x2;  //horizontal
                    sciChart.Annotations[annotationNames.IndexOf(name + "Line")].Y1 = y1;  //vertical
                    sciChart.Annotations[annotationNames.IndexOf(name + "Line")].Y2 = y2; //vertical
                }
            }
            else
            {
                // AcceptsUnsortedData keeps the points in the order given, so lines are drawn in
                // call order rather than sorted by X.
                var data = new XyDataSeries<double> { AcceptsUnsortedData = true };
                data.Append(x, y);
                data.SeriesName = name;

                var annCurve = GetCurve(name);

                if (annotationType == AnnotationType.LineSeries && fillArea)
                {
                    var fastMountain = new FastMountainRenderableSeries()
                    {
                        Stroke = color,
                        BorderBrush = new SolidColorBrush(color),
                        BorderThickness = new System.Windows.Thickness(2),
                        DataSeries = data,
                        Fill = new SolidColorBrush(color),
                        ZeroLineY = (y.Max() + y.Min())/2
                    };

                    if (annCurve != null)
                        sciChart.RenderableSeries.Remove(annCurve);

                    sciChart.RenderableSeries.Add(fastMountain);
                }
                else
                {
                    // An annotation added again under its name replaces its curve. The density
                    // map updates its own series instead.
                    if (annCurve != null && annotationType != AnnotationType.SmoothedColorDensitySeries)
                        sciChart.RenderableSeries.Remove(annCurve);

                    switch (annotationType)
                    {
                        case AnnotationType.LineAndBoxAnnotation:
                            var lineAndBoxSeries = new FastLineRenderableSeries() { DataSeries = data, Stroke = color};
                            lineAndBoxSeries.PointMarker = new SquarePointMarker()
                            {
                                Fill = System.Windows.Media.Colors.Transparent,
                                Stroke = color,
                                StrokeThickness = 1,
                                Width = 9,
                                Height = 9
                            };
                            if (_YAxisIndex != 0)
                            {
                                lineAndBoxSeries.YAxisId = _YAxisIndex.ToString();
                            }
                            sciChart.RenderableSeries.Add(lineAndBoxSeries);
                            break;
                        case AnnotationType.LineSeries:
                            if (!fillArea)
                            {
                                var lineRenderableSeries = new FastLineRenderableSeries() { StrokeThickness = 1, DataSeries = data, Stroke = color };

                                if (_YAxisIndex != 0)
                                {
                                    lineRenderableSeries.YAxisId = _YAxisIndex.ToString();
                                }
                                sciChart.RenderableSeries.Add(lineRenderableSeries);
                            }

                            break;
                        case AnnotationType.ScatterSeries:
                            // Scatter annotations use fixed 3-pixel filled ellipses in the given
                            // colour.
                            var scatterRS = new XyScatterRenderableSeries() { DataSeries = data, PointMarker = new EllipsePointMarker() { Fill = color, Stroke = color, StrokeThickness = 1, Width = 3, Height = 3 } };
                            if (_YAxisIndex != 0)
                                scatterRS.YAxisId = _YAxisIndex.ToString();
                            sciChart.RenderableSeries.Add(scatterRS);
                            break;
                        case AnnotationType.Histogram:
                            var histogram = new FastMountainRenderableSeries()
                            {
                                Fill = new SolidColorBrush(color),
                                Stroke = color,
                                StrokeThickness = 2,
                                Width = 3,
                                Height = 3,
                                DataSeries = data
                            };
                            if (_YAxisIndex != 0)
                            {
                                histogram.YAxisId = _YAxisIndex.ToString();
                            }
                            sciChart.RenderableSeries.Add(histogram);
                            break;
                        // The density case copies the arrays, builds the caches over their full
                        // extent, and then samples, as Draw does. Its first-run branch already
                        // clears firstRun, so the slot-0 removal further down does not take its
                        // heat map.
                        case AnnotationType.SmoothedColorDensitySeries:
                            InitialX = new List<double>();
                            InitialY = new List<double>();
                            for (int i = 0; i < x.Length; i++)
                            {
                                InitialX.Add(x[i]);
                            }

                            for (int i = 0; i < y.Length; i++)
                            {
                                InitialY.Add(y[i]);
                            }
                            IsFirstDrawFinished = false;
                            var minX = x.Min();
                            var maxX = x.Max();
                            var minY = y.Min();
                            var maxY = y.Max();
                            AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                            IsFirstDrawFinished = true;
                            if (!firstRun)
                            {
                                minX = (double)sciChart.XAxes[0].VisibleRange.Min;
                                maxX = (double)sciChart.XAxes[0].VisibleRange.Max;
                                minY = (double)sciChart.YAxis.VisibleRange.Min;
                                maxY = (double)sciChart.YAxis.VisibleRange.Max;
                                AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                            }
                            else
                            {
                                AdjustPointsInDrawing(name, InitialX, InitialY, minX, maxX, minY, maxY, 0, 0);
                                firstRun = false;
                                sciChart.XAxes[0].VisibleRange.SetMinMax(minX - xAxisShift, maxX + xAxisShift);
                                sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                            }
                            break;
                        case AnnotationType.BarSeries:
                            var bar = new StackedColumnRenderableSeries
                            {
                                Fill = new SolidColorBrush(color),
                                Stroke = color,
                                StrokeThickness = 2,
                                Width = 3,
                                Height = 3,
                                DataSeries = data,
                                DataPointWidth = 0.3,
                                StackedGroupId = name
                            };
                            if (_YAxisIndex != 0)
                            {
                                bar.YAxisId = _YAxisIndex.ToString();
                            }
                            sciChart.RenderableSeries.Add(bar);
                            break;
                    }
                    
                }

                // Overwritten for every non-line type. Later density re-sampling and colour-graded
                // autoscale therefore use the most recent annotation's data, not the main curve's.
                InitialX = x.ToList();
                InitialY = y.ToList();

                // These handlers are attached on every non-line call. Each is detached first, so
                // repeated calls add no duplicate subscriptions.
                sciChart.PreviewMouseDown -= SciChartUC_PreviewMouseDown;
                sciChart.PreviewMouseDown += SciChartUC_PreviewMouseDown;
                sciChart.MouseMove -= SciChartUC_MouseMove;
                sciChart.MouseMove += SciChartUC_MouseMove;
                sciChart.PreviewMouseWheel -= OnStopAutoScalingRequestedByGraph;
                sciChart.PreviewMouseWheel += OnStopAutoScalingRequestedByGraph;
                // The X limit is pinned to whatever range is visible at this moment, before the
                // autoscale below runs.
                sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
                sciChart.XAxes[0].VisibleRangeChanged -= VisibleRangeChanged;
                sciChart.XAxes[0].VisibleRangeChanged += VisibleRangeChanged;

                // On the first run slot 0 is dropped. When the collection held a series before
                // this call, the one removed is the first of those, not the series just appended
                // at the end.
                if(firstRun)
                    sciChart.RenderableSeries.RemoveAt(0);
                firstRun = false;
                // Autoscales the Y axis at the given index. The X range is fitted from the curves
                // on that axis only.
                ApplyAutoScale(_YAxisIndex);
            }
        }

        public void ShowAnnotation(string name, bool bringToFront = false, bool sendToBack = false)
        {
            try
            {
                if (annotationNames.Contains(name + "Line"))
                    sciChart.Annotations.ElementAt(annotationNames.IndexOf(name + "Line")).IsHidden = false;

                // ToList takes a snapshot first. GetAllCurves lazily walks RenderableSeries, and
                // the remove and re-insert below would otherwise change the collection during the
                // walk.
                List<IRenderableSeries> annots = GetAllCurves(name).ToList();
                foreach (var annot in annots)
                {
                    if (annot != null)
                    {
                        // Re-adding at the end draws the series last, on top; inserting at 0 draws
                        // it first, underneath. If both flags are set, bringToFront wins.
                        if (bringToFront)
                        {
                            sciChart.RenderableSeries.Remove(annot);
                            sciChart.RenderableSeries.Add(annot);
                        }
                        else if (sendToBack)
                        {
                            sciChart.RenderableSeries.Remove(annot);
                            sciChart.RenderableSeries.Insert(0, annot);
                        }
                        if (!annot.IsVisible)
                            annot.IsVisible = true;
                    }
                }
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Same as ShowAnnotation, but every series whose name starts with name is matched.
        /// Example: "Peak" matches "Peak1" and "Peaks". The line annotation is still looked up by
        /// the exact name.
        /// </summary>
        public void ShowAnnotationStarting(string name, bool bringToFront = false, bool sendToBack = false)
        {
            try
            {
                if (annotationNames.Contains(name + "Line"))
                    sciChart.Annotations.ElementAt(annotationNames.IndexOf(name + "Line")).IsHidden = false;

                List<IRenderableSeries> annots = GetAllCurvesStartingWith(name).ToList();
                foreach (var annot in annots)
                {
                    if (annot != null)
                    {
                        if (bringToFront)
                        {
                            sciChart.RenderableSeries.Remove(annot);
                            sciChart.RenderableSeries.Add(annot);
                        }
                        else if (sendToBack)
                        {
                            sciChart.RenderableSeries.Remove(annot);
                            sciChart.RenderableSeries.Insert(0, annot);
                        }
                        if (!annot.IsVisible)
                            annot.IsVisible = true;
                    }
                }
            }
            catch (NullReferenceException) { }
        }

        public void HideAnnotation(string name)
        {
            try
            {
                // The count checks avoid ElementAt when either collection is empty. The index
                // still comes from annotationNames, so the two lists must stay aligned.
                if (annotationNames.Count != 0 && annotationNames.Contains(name + "Line") && sciChart.Annotations.Count != 0)
                    sciChart.Annotations.ElementAt(annotationNames.IndexOf(name + "Line")).IsHidden = true;

                // Nothing is removed or reordered here, so the lazy enumeration can be walked
                // directly.
                var annots = GetAllCurves(name);
                foreach (var annot in annots)
                {
                    if (annot != null && annot.IsVisible)
                    {
                        annot.IsVisible = false;
                    }
                }
            }
            catch (NullReferenceException) { }
        }

        public void HideAnnotationStarting(string name)
        {
            try
            {
            
                // Only renderable series are hidden; a line annotation named with the prefix is
                // left as it is.
                var annots = GetAllCurvesStartingWith(name);
                foreach (var annot in annots)
                {
                    if (annot != null && annot.IsVisible)
                    {
                        annot.IsVisible = false;
                    }
                }
            }
            catch (NullReferenceException) { }
        }
        /// <summary>
        /// Groups curves by colour: each distinct colour gets one hidden scatter series holding the
        /// points of every curve drawn in that colour. The three lists are read by the same index
        /// k, so colors needs an entry for each curve name.
        /// </summary>
        public void AddColoringAnnotation(List<string> curvesName, List<SortedDictionary<double, double>> curvesValue, List<System.Windows.Media.Color> colors)
        {
            List<System.Windows.Media.Color> distinctColors = colors.Distinct().ToList();
            for (int i = 0; i < distinctColors.Count(); i++)
            {
                var data = new XyDataSeries<double> { AcceptsUnsortedData = true };
                int j = 0;
                for (int k = 0; k < curvesName.Count; k++)
                {
                    if (colors[k] == distinctColors[i])
                    {
                        // With the secondary axis visible the keys go in unchanged. Otherwise each
                        // key is multiplied by x2Factor. Example: keys 1 and 2 with factor 1000
                        // become 1000 and 2000.
                        if (sciChart.XAxes[1].Visibility == System.Windows.Visibility.Visible)
                        {
                            data.Append(curvesValue[k].Keys, curvesValue[k].Values);
                        }
                        else
                        {
                            double[] scaledKeys = new double[curvesValue[k].Count];
                            for (int keyIndex = 0; keyIndex < curvesValue[k].Count; keyIndex++)
                            {
                                scaledKeys[keyIndex] = curvesValue[k].ElementAt(keyIndex).Key * x2Factor;
                            }
                            data.Append(scaledKeys, curvesValue[k].Values);
                        }

                        // j ends as the last index whose colour matched, and the group's series is
                        // named after that curve.
                        j = k;
                    }

                }
                data.SeriesName = curvesName[j];

                var annCurve = GetCurve(curvesName[j]);
                // The series is created hidden and selected, and its markers are hidden too; a
                // later call only swaps the data of the series with that name.
                if (annCurve == null)
                {
                    var scatterRS = new XyScatterRenderableSeries { DataSeries = data, Visibility = System.Windows.Visibility.Hidden, IsSelected = true, PointMarker = new EllipsePointMarker() { Stroke = distinctColors[i], Fill = distinctColors[i], StrokeThickness = 1, Width = 3, Height = 3, Visibility = System.Windows.Visibility.Hidden } };
                    sciChart.RenderableSeries.Add(scatterRS);
                }
                else
                {
                    annCurve.DataSeries = data;
                }
            }

        }

        public void Clear()
        {
            try
            {
                // One empty series instance is shared by every curve. It has no SeriesName, so
                // GetCurve and the other name lookups no longer find any of the cleared curves.
                XyDataSeries<double, double> series = new XyDataSeries<double, double>(0);
                using (sciChart.SuspendUpdates())
                {
                    foreach (IRenderableSeries curve in sciChart.RenderableSeries)
                        curve.DataSeries = series;
                }
            }
            catch (NullReferenceException) { }
            finally
            {
                // Runs in the finally block, so even a failed clear makes the next Draw refit the
                // axes and reattach its handlers.
                firstRun = true;
            }
        }

        public event EventHandler StopAutoScalingRequestedByGraph;
        /// <summary>
        /// Also attached directly to PreviewMouseWheel and, by EnablePanAndZoom, to
        /// PreviewMouseRightButtonDown. Subscribers therefore receive mouse event arguments as well
        /// as range-change arguments.
        /// </summary>
        public void OnStopAutoScalingRequestedByGraph(object sender, EventArgs e)
        {
            if (StopAutoScalingRequestedByGraph != null)
            {
                StopAutoScalingRequestedByGraph(sender, e);
            }
        }

        public event EventHandler GraphMousedown;
        public void OnGraphMousedown(object sender, EventArgs e)
        {
            if (this.GraphMousedown != null)
            {
                this.GraphMousedown(sender, e);
            }
        }

        public event EventHandler MarkersDrag;
        public void OnMarkersDragging()
        {
            if (this.MarkersDrag != null)
            {
                // Raised with a null sender and null arguments; handlers must read marker
                // positions through GetMarkersLocation.
                this.MarkersDrag(null, null);
            }
        }

        public void Refresh(int CurveIndex, bool IsPositive = false)
        {
            // Does nothing until a first draw has fitted the axes.
            if (!firstRun)
            {
                ApplyAutoScale(CurveIndex, IsPositive);
            }
        }

        public void RefreshDynamically(int CurveIndex, double xAxisShow)
        {
            if (!firstRun)
            {
                // Rolling window mode once slot 0 holds more points than the window size. X min
                // becomes the X of the point xAxisShow from the end; X max stays at the current
                // visible max. Example: 1000 points and a window of 200 start at index 800.
                if (sciChart.RenderableSeries[0].DataSeries.XValues.Count > xAxisShow)
                {
                    // AutoRange is set to Never so the chart does not override the manual range.
                    sciChart.XAxes[0].AutoRange = AutoRange.Never;
                    double maxX = (double)sciChart.XAxes[0].VisibleRange.Max;
                    double minX = (double)sciChart.RenderableSeries[0].DataSeries.XValues[sciChart.RenderableSeries[0].DataSeries.XValues.Count - (int)xAxisShow];

                    sciChart.XAxes[0].VisibleRange.Min = minX;
                    sciChart.XAxes[0].VisibleRange.Max = maxX;

                    // Y uses the whole series' min and max for curve CurveIndex, padded by 5%.
                    // Example: 10..20 becomes 9.5..20.5. The range is written to the Y axis at the
                    // same index, so curve index and axis index must line up.
                    double minY = (double)sciChart.RenderableSeries[CurveIndex].DataSeries.YMin;
                    double maxY = (double)sciChart.RenderableSeries[CurveIndex].DataSeries.YMax;
                    double difference = maxY - minY;

                    minY = minY - (difference * 0.05);
                    maxY = maxY + (difference * 0.05); 

                    sciChart.YAxes[CurveIndex].VisibleRange = new DoubleRange(minY, maxY);
                }
                else
                {
                    ApplyAutoScale(CurveIndex);
                }
            }
        }

        public void EnableZoomX()
        {
            // Each Enable and Disable method builds a fresh modifier instance, because
            // UpdateModifierGroup reads the fields at the time it runs.
            rubberBandZoomModifier = new RubberBandXyZoomModifier
            {
                IsEnabled = true,
                IsXAxisOnly = true,
                ZoomExtentsY = true,
                IsAnimated = true,
                Visibility = Visibility.Visible
            };
            UpdateModifierGroup();
        }

        public void DisableZoomX()
        {
            // The disabled modifier keeps the X-only settings but is collapsed, so it draws no
            // rubber band.
            rubberBandZoomModifier = new RubberBandXyZoomModifier
            {
                IsEnabled = false,
                IsXAxisOnly = true,
                ZoomExtentsY = true,
                IsAnimated = true,
                Visibility = Visibility.Collapsed
            };
            UpdateModifierGroup();
        }

        public void EnableZoomXY()
        {
            rubberBandZoomModifier = new RubberBandXyZoomModifier
            {
                IsEnabled = true,
                IsXAxisOnly = false,
                ZoomExtentsY = true,
                IsAnimated = true
            };
            UpdateModifierGroup();
        }

        public void EnableZoomXAndSeriesSelection()
        {
            rubberBandZoomModifier = new RubberBandXyZoomModifier
            {
                IsXAxisOnly = true,
                IsEnabled = true,
                ZoomExtentsY = true,
                IsAnimated = true
            };
            // A new selection modifier is created and subscribed on every call. Selected series
            // are restyled to stroke thickness 2.
            seriesSelectionModifier = new SeriesSelectionModifier { ExecuteOn = ExecuteOn.MouseLeftButton };
            seriesSelectionModifier.SelectionChanged += OnSeriesSelection;
            var selectedStyle = new System.Windows.Style(typeof(BaseRenderableSeries));
            selectedStyle.Setters.Add(new System.Windows.Setter(BaseRenderableSeries.StrokeThicknessProperty, 2));
            seriesSelectionModifier.SelectedSeriesStyle = selectedStyle;
            UpdateModifierGroup();
        }

        public void EnablePan()
        {

            // Panning uses the middle button. ClipMode.None lets the modifier pan past the data
            // extents on X.
            this.zoomPanModifier = new ZoomPanModifier() { ClipModeX = ClipMode.None, ExecuteOn = ExecuteOn.MouseMiddleButton };
            UpdateModifierGroup();
        }

        public void EnablePanAndZoom()
        {
            this.zoomPanModifier = new ZoomPanModifier() { ClipModeX = ClipMode.None, ExecuteOn = ExecuteOn.MouseMiddleButton };
            // Right button down asks the owner to stop autoscaling before the rubber band zoom
            // acts on the range.
            this.sciChart.PreviewMouseRightButtonDown += OnStopAutoScalingRequestedByGraph;

            this.rubberBandZoomModifier = new RubberBandXyZoomModifier
            {
                IsEnabled = true,
                ZoomExtentsY = true,
                IsAnimated = true
            };
            UpdateModifierGroup();
        }

        public void EnableGraphPointSelection()
        {
            dataPointSelectionModifier = new DataPointSelectionModifier() { IsEnabled = true, ExecuteOn = ExecuteOn.MouseLeftButton };
            UpdateModifierGroup();
        }

        public void EnableRolloverModifier(bool enable)
        {
            // rolloverModifier keeps one instance across rebuilds; only its enabled flag changes
            // here.
            rolloverModifier.IsEnabled = enable;
            UpdateModifierGroup();
        }

        public event MarkerDragEventHandler OnMarkerDrag;

        private void UpdateModifierGroup()
        {
            // The new group replaces whatever group the chart had. All eight modifiers go in,
            // enabled or not.
            var modifierGroup = new ModifierGroup(rolloverModifier, rubberBandZoomModifier, zoomPanModifier, mouseWheelZoomModifier, sliceModifier, zoomExtentsModifier, dataPointSelectionModifier, seriesSelectionModifier);
            sciChart.ChartModifier = modifierGroup;
        }

        private void SciChartUC_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGraphMousedown(sender, e);
        }

        public void EnableMarker(bool enable)
        {
            if (enable)
            {
                // Detaching before attaching keeps at most one click subscription, however often
                // this is called.
                this.sciChart.MouseLeftButtonUp -= mouseClick;
                this.sciChart.MouseLeftButtonUp += mouseClick;
            }
            else
            {
                this.sciChart.MouseLeftButtonUp -= mouseClick;
            }
        }

        public void AddMarkers(int xAxisID = 0, double minGraphX = double.NaN, double maxGraphX = double.NaN, double minGraphY = double.NaN, double maxGraphY = double.NaN)
        {
            // If any bound is NaN, all four are taken from the visible range, inset by 5%.
            // Example: X 0..100 places the vertical markers at 5 and 95.
            if (double.IsNaN(minGraphX) || double.IsNaN(minGraphY) || double.IsNaN(maxGraphX) || double.IsNaN(maxGraphY))
            {
                var min_x = (double)sciChart.XAxes[0].VisibleRange.Min;
                var max_x = (double)sciChart.XAxes[0].VisibleRange.Max;
                var min_y = (double)sciChart.YAxis.VisibleRange.Min;
                var max_y = (double)sciChart.YAxis.VisibleRange.Max;
                var x_range = max_x - min_x;
                var y_range = max_y - min_y;

                minGraphY = min_y + (y_range * 0.05);
                maxGraphY = max_y - (y_range * 0.05);
                minGraphX = min_x + (x_range * 0.05);
                maxGraphX = max_x - (x_range * 0.05);
            }
            // Markers are created once, keyed by the name "HorizontalMarker1". Later calls only
            // move them and ignore xAxisID.
            if (!annotationNames.Contains("HorizontalMarker1"))
            {

                HorizontalMarker1 = new HorizontalLineAnnotation
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    ShowLabel = true,
                    Stroke = System.Windows.Media.Brushes.Red,
                    StrokeThickness = 2,
                    LabelPlacement = LabelPlacement.TopLeft,
                    IsEditable = true,
                    FontWeight = System.Windows.FontWeights.Bold,
                    Y1 = minGraphY,
                    Name = "HorizontalMarker1"
                };

                HorizontalMarker2 = new HorizontalLineAnnotation
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    ShowLabel = true,
                    Stroke = System.Windows.Media.Brushes.Red,
                    StrokeThickness = 2,
                    LabelPlacement = LabelPlacement.TopLeft,
                    IsEditable = true,
                    FontWeight = System.Windows.FontWeights.Bold,
                    Y1 = maxGraphY,
                    Name = "HorizontalMarker2"
                };

                VerticalMarker1 = new VerticalLineAnnotation
                {
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    ShowLabel = true,
                    Stroke = System.Windows.Media.Brushes.Blue,
                    StrokeThickness = 2,
                    LabelPlacement = LabelPlacement.TopLeft,
                    IsEditable = true,
                    FontWeight = System.Windows.FontWeights.Bold,
                    X1 = minGraphX,
                    Name = "VerticalMarker1"
                };

                VerticalMarker2 = new VerticalLineAnnotation
                {
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    ShowLabel = true,
                    Stroke = System.Windows.Media.Brushes.Blue,
                    StrokeThickness = 2,
                    LabelPlacement = LabelPlacement.TopLeft,
                    IsEditable = true,
                    FontWeight = System.Windows.FontWeights.Bold,
                    X1 = maxGraphX,
                    Name = "VerticalMarker2"
                };

                // The vertical markers follow the chosen X axis; the horizontal ones stay on the
                // default Y axis.
                VerticalMarker1.XAxisId = sciChart.XAxes[xAxisID].Id;
                VerticalMarker2.XAxisId = sciChart.XAxes[xAxisID].Id;

                // Names and annotations are appended in the same order, keeping index positions
                // aligned for IndexOf lookups.
                annotationNames.Add(HorizontalMarker1.Name);
                annotationNames.Add(HorizontalMarker2.Name);
                annotationNames.Add(VerticalMarker1.Name);
                annotationNames.Add(VerticalMarker2.Name);

                sciChart.Annotations.Add(HorizontalMarker1);
                sciChart.Annotations.Add(HorizontalMarker2);
                sciChart.Annotations.Add(VerticalMarker1);
                sciChart.Annotations.Add(VerticalMarker2);

                // Ending a drag on any of the four markers raises MarkersDrag.
                HorizontalMarker1.DragEnded += hla_DragEnded;
                HorizontalMarker2.DragEnded += hla_DragEnded;
                VerticalMarker1.DragEnded += vla_DragEnded;
                VerticalMarker2.DragEnded += vla_DragEnded;
            }
            else
            {
                HorizontalMarker1.Y1 = minGraphY;
                HorizontalMarker2.Y1 = maxGraphY;
                VerticalMarker1.X1 = minGraphX;
                VerticalMarker2.X1 = maxGraphX;
            }
        }

        private void vla_DragEnded(object sender, EventArgs e)
        {
            this.OnMarkersDragging();    
        }

        private void hla_DragEnded(object sender, EventArgs e)
        {
            this.OnMarkersDragging();
        }

        public void RemoveMarkers()
        {
            if (annotationNames.Contains("HorizontalMarker1"))
            {
                // Each removal takes its index from annotationNames before the name itself is
                // removed, so both lists shift together.
                sciChart.Annotations.RemoveAt(annotationNames.IndexOf("VerticalMarker2"));
                annotationNames.Remove("VerticalMarker2");
                sciChart.Annotations.RemoveAt(annotationNames.IndexOf("VerticalMarker1"));
                annotationNames.Remove("VerticalMarker1");
                sciChart.Annotations.RemoveAt(annotationNames.IndexOf("HorizontalMarker2"));
                annotationNames.Remove("HorizontalMarker2");
                sciChart.Annotations.RemoveAt(annotationNames.IndexOf("HorizontalMarker1"));
                annotationNames.Remove("HorizontalMarker1");
            }
        }

        #region SliceModifier Region

        /// <summary>
        /// Places one slice line where the user clicked, snapped to the nearest X found in any
        /// series. Any exception ends the handler silently, and the steps that already ran stay in
        /// effect.
        /// </summary>
        private void mouseClick(object s, MouseButtonEventArgs arg)
        {
            try
            {
                // Existing slice lines are cleared first, so a click leaves a single line.
                RemoveMarker();

                // get x value position of mouse click
                double x = arg.GetPosition(sciChart.GridLinesPanel).X;
                // Pixel X is converted to a data value on the primary X axis.
                double xCoord = (double)sciChart.XAxes[0].GetDataValue(x);
                double xValue = GetNearestCurveX(xCoord);
                

                var vla = new VerticalLineAnnotation
                {
                    X1 = xValue
                    , Style = (System.Windows.Style)Resources["markerStyle"]
                };
                sliceModifier.VerticalLines.Add(vla);
                vla.DragEnded += Slice_DragEnded;
                // Listeners get the snapped data X, not the raw click position.
                if(OnMarkerDrag != null)
                    OnMarkerDrag(xValue);
            }
            catch(Exception)
            { }


            
        }

        private void Slice_DragEnded(object sender, EventArgs e)
        {
            // After any drag, every slice line is snapped again and reported, not only the one
            // that moved.
            for (int j = 0; j < sliceModifier.VerticalLines.Count; j++)
            {
                double snappedX = GetNearestCurveX((double)sliceModifier.VerticalLines[j].X1);
                sliceModifier.VerticalLines[j].X1 = snappedX;
                if (OnMarkerDrag != null)
                    OnMarkerDrag(snappedX);
            }
        }

        /// <summary>
        /// Returns the data X closest to hitPoint across all series. If a series is not an
        /// XyDataSeries of doubles, or there are no X values at all, the exception is caught and
        /// hitPoint comes back unchanged.
        /// </summary>
        private double GetNearestCurveX(double hitPoint)
        {
            var nearestX = hitPoint;
            try
            {
                // Build a list of x coordinates for all the series in the chart
                var xValues = new List<double>();
                foreach (IRenderableSeries series in sciChart.RenderableSeries)
                {
                    var dataSeries = (series.DataSeries as XyDataSeries<double, double>);
                    xValues.AddRange(dataSeries.XValues);
                }

                xValues.Sort();

                // Find the nearest x coordinate to the hitpoint
                int nextIndex = xValues.FindIndex(v => v > hitPoint);
                // A hit beyond every value falls back to the last index.
                if (nextIndex == -1)
                {
                    nextIndex = xValues.Count - 1;
                }

                // Example: values 1, 3, 6 and a hit at 4 give next 6 and previous 3, at distances
                // 2 and 1, so 3 is chosen. A hit at 9 compares 6 and 3; the above-distance is
                // negative, so 6 is chosen. Ties go to the lower value.
                int prevIndex = nextIndex > 1 ? (nextIndex - 1) : 0;
                var distanceBelow = hitPoint - xValues[prevIndex];
                var distanceAbove = xValues[nextIndex] - hitPoint;
                nearestX = (distanceBelow <= distanceAbove) ? xValues[prevIndex] : xValues[nextIndex];
            }
            catch(NullReferenceException) { }
            catch(ArgumentOutOfRangeException) { }

            return nearestX;
        }

        /// <summary>
        /// Supplied by the owner through InitializeGetMarkerMessagesFunc. Until then
        /// GetMarkerMessages throws a NullReferenceException, which DisplayMarkerMessages catches.
        /// </summary>
        private Func<double[], double[], string[]> getMarkerMessages;

        public void InitializeGetMarkerMessagesFunc(Func<double[], double[], string[]> getMarkerMessages)
        {
            this.getMarkerMessages = getMarkerMessages;
        }

        public string[] GetMarkerMessages(double[] x, double[] y)
        {
            return getMarkerMessages(x, y);
        }

        /// <summary>
        /// Turns each slice line into the nearest point of the slot 0 curve, asks the delegate for
        /// one message list, and shows the result. If any step throws a null reference, the list
        /// box keeps its previous items.
        /// </summary>
        private void DisplayMarkerMessages()
        {
            try
            {
                double[] x = new double[sliceModifier.VerticalLines.Count];
                double[] y = new double[sliceModifier.VerticalLines.Count];
                for (int i = 0; i < sliceModifier.VerticalLines.Count; i++)
                {
                    // A null result here, from a failed hit test, throws on the next line and ends
                    // the refresh.
                    var nearestPoint = GetPointFromVerticalLineAnnotation(sliceModifier.VerticalLines[i]);
                    x[i] = (double)nearestPoint.XValue;
                    y[i] = (double)nearestPoint.YValue;
                }
                string[] messages = GetMarkerMessages(x, y);
                this.hitTestListbox.Items.Clear();
                for (int i = 0; i < messages.Length; ++i)
                {
                    System.Windows.Controls.ListBoxItem item = new System.Windows.Controls.ListBoxItem() { Content = messages[i] };
                    this.hitTestListbox.Items.Add(item);
                }
            }
            catch (NullReferenceException) { }

        }

        private SeriesInfo GetPointFromVerticalLineAnnotation(VerticalLineAnnotation vLine)
        {
            try
            {
                double xCoord = (double)vLine.X1;
                // The line's data X is turned into a pixel position, because the slice hit test
                // takes screen coordinates. Only slot 0 is tested.
                ICoordinateCalculator<double> xCalc = sciChart.XAxes[0].GetCurrentCoordinateCalculator();
                xCoord = xCalc.GetCoordinate(xCoord);
                var hitTestInfo = sciChart.RenderableSeries[0].VerticalSliceHitTest(new System.Windows.Point(xCoord, 0), true);
                return sciChart.RenderableSeries[0].GetSeriesInfo(hitTestInfo);
            }
            catch(NullReferenceException) { return null; }
            catch (ArgumentOutOfRangeException) { return null; }
        }

        public void RemoveMarker()
        {
            // Removes from the end, so the remaining indices stay valid during the loop.
            for (int j = sliceModifier.VerticalLines.Count - 1; j >= 0; j--)
            {
                sliceModifier.VerticalLines.RemoveAt(j);
            }
        }

        public void DeleteMarker()
        {
            List<VerticalLineAnnotation> annotationsToRemove = GetSelectedAnnotations().ToList();
            // With nothing selected but lines present, the user is asked whether to remove all of
            // them. Either way, the message list is rebuilt afterwards.
            if (annotationsToRemove.Count == 0)
            {
                if (sliceModifier.VerticalLines.Count > 0 && System.Windows.MessageBox.Show("No Marker Selected, Remove All?", "Remove All Markers?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    for (int j = sliceModifier.VerticalLines.Count - 1; j >= 0; j--)
                    {
                        sciChart.Annotations.Remove(sliceModifier.VerticalLines[j]);
                    }
                }
            }
            else
            {
                foreach (VerticalLineAnnotation annot in annotationsToRemove)
                {
                    sciChart.Annotations.Remove(annot);
                }
            }
            DisplayMarkerMessages();
        }
        #endregion

        public void SetAxes(double x1Max, string x1Unit, double x2Max, string x2Unit, string yUnit)
        {
            try
            {
                // Only the maxima change; the minima stay as they were. The secondary axis is
                // updated only while it is visible.
                sciChart.XAxes[0].VisibleRange.Max = x1Max + xAxisShift;
                sciChart.XAxes[0].AxisTitle = x1Unit;
                if (sciChart.XAxes[1].Visibility == System.Windows.Visibility.Visible)
                {
                    sciChart.XAxes[1].VisibleRange.Max = x2Max;
                    sciChart.XAxes[1].AxisTitle = x2Unit;
                }

                sciChart.YAxis.AxisTitle = yUnit;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }

        }

        public void Clear(string name)
        {
            XyDataSeries<double, double> series = new XyDataSeries<double, double>(0);
            var curves = GetAllCurves(name).ToList();
            foreach (IRenderableSeries curve in curves)
            {
                curve.DataSeries = series;
            }
            // firstRun returns to true only when exactly one curve matched. The cleared curves
            // lose their name, so a second call with the same name matches nothing.
            if (curves.Count() == 1)
                firstRun = true;
        }

        public void GetGraphMinMaxScale(ref double minX, ref double maxX, ref double minY, ref double maxY, int xAxisId = 0)
        {
            try
            {
                // X comes from the chosen X axis, Y always from the default axis. If an exception
                // is caught, refs already written keep their new values.
                minX = (double)sciChart.XAxes[xAxisId].VisibleRange.Min;
                maxX = (double)sciChart.XAxes[xAxisId].VisibleRange.Max;
                minY = (double)sciChart.YAxis.VisibleRange.Min;
                maxY = (double)sciChart.YAxis.VisibleRange.Max;
            }
            catch (NullReferenceException) { }
        }

        public void UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, ref double stdDeviation, ref double histRange, int xAxisId = 0)
        {
            Dictionary<double, double> newPoints = GenerateHistogram.UpdateXHistogram(minX, maxX, minY, maxY, markerX1, markerX2, markerY1, markerY2, grid, xAxisId = 0);
            // The total of every grid cell is passed to Weighted_Std as its weight sum.
            double sum = 0;
            for (int i = 0; i < grid.GetLength(0); i++)
            {
                for (int j = 0; j < grid.GetLength(1); j++)
                {
                    sum += grid[i, j];
                }
            }

            stdDeviation = MathFunctions.Weighted_Std(newPoints.Keys.ToList(), newPoints.Values.ToList(), sum);
            double min = double.NaN;
            double max = double.NaN;
            // histRange spans the first and last keys with a non-zero value, in the order the
            // dictionary enumerates them. Example: values 0, 2, 3, 0, 1 at keys 1 to 5 give 2 to
            // 5, a range of 3. When every value is 0 the result is NaN.
            foreach (var pair in newPoints)
            {
                if (pair.Value != 0)
                {
                    if (double.IsNaN(min))
                        min = pair.Key;
                    max = pair.Key;
                }
            }
            histRange = max - min;
            // Drawn into slot 0 as a histogram, then X is set to the marker span. Y runs from 0 to
            // the maximum plus 5% of the value spread. Example: values 0..40 give 0..42.
            Draw("XHistogram", newPoints.Keys.ToArray(), newPoints.Values.ToArray(), InitialGraphType.Histogram);
            sciChart.XAxes[0].VisibleRange.SetMinMax(markerX1, markerX2);
            sciChart.YAxis.VisibleRange.SetMinMax(0, newPoints.Values.Max() + (newPoints.Values.Max() - newPoints.Values.Min()) * 0.05);
        }

        public void SetAxesSteps()
        {
            try
            {
                if (sciChart.XAxes[0].Visibility == System.Windows.Visibility.Visible)
                {
                    // Major tick spacing is a fixed fraction of each span. Example: X 0..100 gives
                    // steps of 20, a secondary span of 0..100 gives 10, and Y 0..80 gives 10.
                    sciChart.XAxes[0].MajorDelta = ((double)sciChart.XAxes[0].VisibleRange.Max - (double)sciChart.XAxes[0].VisibleRange.Min) / 5.0;
                }

                if (sciChart.XAxes[1].Visibility == System.Windows.Visibility.Visible)
                {
                    sciChart.XAxes[1].MajorDelta = ((double)sciChart.XAxes[1].VisibleRange.Max - (double)sciChart.XAxes[1].VisibleRange.Min) / 10.0;
                }

                sciChart.YAxis.MajorDelta = ((double)sciChart.YAxis.VisibleRange.Max - (double)sciChart.YAxis.VisibleRange.Min) / 8.0;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }

        }

        public void UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, int xAxisId = 0)
        {
            try
            {
                Dictionary<double, double> newPoints = GenerateHistogram.UpdateYHistogram(minX, maxX, minY, maxY, markerX1, markerX2, markerY1, markerY2, grid, xAxisId = 0);
                // The Y-direction histogram is drawn on the primary X axis, so the marker Y span
                // becomes the X range. Y runs up to the maximum with no padding.
                Draw("YHistogram", newPoints.Keys.ToArray(), newPoints.Values.ToArray(), InitialGraphType.Histogram);
                sciChart.XAxes[0].VisibleRange.SetMinMax(markerY1, markerY2);
                sciChart.YAxis.VisibleRange.SetMinMax(0, newPoints.Values.Max());

            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }

        }

        public bool GetMarkersLocation(ref double markerX1, ref double markerX2, ref double markerY1, ref double markerY2)
        {
            try
            {
                // False means the markers were never created, and the refs keep their incoming
                // values.
                markerX1 = (double)VerticalMarker1.X1;
                markerX2 = (double)VerticalMarker2.X1;
                markerY1 = (double)HorizontalMarker1.Y1;
                markerY2 = (double)HorizontalMarker2.Y1;
                return true;
            }
            catch (NullReferenceException) { return false; }
        }

        public int GetNumberOfCurves()
        {
            return this.sciChart.RenderableSeries.Count();
        }

        public int NumberOfSeriesStartingWith(string curveName)
        {
            return GetAllCurvesStartingWith(curveName).Count();
        }

        public void RemoveCurveAt(int index)
        {
            try
            {
                sciChart.RenderableSeries.RemoveAt(index);
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void ClearYAxis()
        {
            // The i-- undoes the increment, so the loop keeps removing index 1 until only the axis
            // at index 0 remains.
            for (int i = 1; i < sciChart.YAxes.Count(); ++i)
            {
                sciChart.YAxes.RemoveAt(i);
                i--;
            }
        }

        public event System.Windows.Forms.MouseEventHandler GraphMouseMove;
        public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (GraphMouseMove != null)
            {
                GraphMouseMove(sender, e);
            }
        }

        public event RightClickEventHandler OnRightMouseClick;
        private void SciChartUC_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnRightMouseClick != null)
                OnRightMouseClick(sender);
        }

        private void SciChartUC_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The position is taken relative to the modifier surface and truncated to whole
            // pixels. It is wrapped in WinForms arguments that always report the left button;
            // GetMouseCoordinates turns these pixels back into data values.
            System.Windows.Point relativePosition = e.GetPosition(this.sciChart.ModifierSurface as System.Windows.UIElement);
            System.Windows.Forms.MouseEventArgs args = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, (int)relativePosition.X, (int)relativePosition.Y, 0);
            OnMouseMove(sender, args);
        }


        public void GetMouseCoordinates(double eX, double eY, ref double xCoord, ref double yCoord, int xAxisId = 0)
        {
            try
            {
                // Both outputs are zeroed first, so before the first draw, or on failure, the
                // caller receives 0, 0.
                xCoord = 0;
                yCoord = 0;

                if(!firstRun)
                {
                    ICoordinateCalculator<double> xCalc = sciChart.XAxes[xAxisId].GetCurrentCoordinateCalculator();
                    ICoordinateCalculator<double> yCalc = sciChart.YAxis.GetCurrentCoordinateCalculator();

                    xCoord = xCalc.GetDataValue(eX);
                    yCoord = yCalc.GetDataValue(eY);
                }
            }
            catch (NullReferenceException) {}
            catch (ArgumentOutOfRangeException) {}
        }

        public event EventHandler SeriesSelection;
        public void OnSeriesSelection(object sender, EventArgs e)
        {
            if (SeriesSelection != null)
            {
                // Raised with a null sender and null arguments; handlers query IsCurveSelected or
                // GetSelectedCurveName.
                SeriesSelection(null, null);
            }
        }

        public bool IsCurveSelected()
        {
            return sciChart.SelectedRenderableSeries.Any();
        }

        public void DeleteSelectedCurve()
        {
            try
            {
                sciChart.RenderableSeries.Remove(sciChart.SelectedRenderableSeries.FirstOrDefault());
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void AddSeriesSelectionEvent()
        {
            EnableZoomXAndSeriesSelection();
        }

        public string GetSelectedCurveName()
        {
            try
            {
                // With no selection, FirstOrDefault yields null, and the caught exception returns
                // null.
                return sciChart.SelectedRenderableSeries.FirstOrDefault().DataSeries.SeriesName;
            }
            catch (NullReferenceException) { return null; }
            catch(ArgumentOutOfRangeException) { return null; }
        }


        public void HideAndClearAll()
        {
            // Hides every named series and each entry of annotationNames, then clears all data
            // through Clear(), which also resets firstRun.
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
                if (curve != null && curve.DataSeries != null && curve.DataSeries.SeriesName != null)
                    HideAnnotation(curve.DataSeries.SeriesName);

            foreach (var item in annotationNames)
            {
                HideAnnotation(item);
            }
            Clear();

        }
        public double GetSurfaceHashCode()
        {
            // The surface's integer hash code, widened to double.
            return sciChart.GetHashCode();
        }


        #region Unsupported Funcitons
        public void SetBorderColorAndThickness(System.Windows.Media.Color color, double Borderthickness)
        {
            var thickness = new Thickness(Borderthickness);
            var brush = new SolidColorBrush(color);
            sciChart.BorderThickness = thickness;
            sciChart.BorderBrush = brush;
        }

        public void SetGraphColor(System.Drawing.Color graphBackgroundColor, System.Drawing.Color graphElementsColor)
        {
            // Curves whose stroke equals the new background would become invisible, so they are
            // collected for recolouring. On a black background, slate-grey curves are collected as
            // well.
            List<IRenderableSeries> curvesToRecolor = new List<IRenderableSeries>();
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve.Stroke == System.Windows.Media.Color.FromRgb(graphBackgroundColor.R, graphBackgroundColor.G, graphBackgroundColor.B))
                    curvesToRecolor.Add(curve);
            }

            // The theme changes only when the colour's Name is exactly "Black" or "White". The
            // lightTheme field is set directly, which changes Draw's default stroke but not
            // themeIdx.
            if (graphBackgroundColor.Name == "Black")
            {
                SetGraphTheme(GraphTheme.ExpressionDark.ToString());
                lightTheme = false;
                foreach (IRenderableSeries curve in sciChart.RenderableSeries)
                {
                    if (curve.Stroke == System.Windows.Media.Colors.SlateGray)
                        curvesToRecolor.Add(curve);
                }
            }
            else if (graphBackgroundColor.Name == "White")
            {
                SetGraphTheme(GraphTheme.BrightSpark.ToString());
                lightTheme = true;
            }

            foreach (IRenderableSeries curve in curvesToRecolor)
            {
                curve.Stroke = System.Windows.Media.Color.FromRgb(graphElementsColor.R, graphElementsColor.G, graphElementsColor.B);
            }

        }

        private void SetGraphTheme(string themeName)
        {
            GraphTheme theme = ((GraphTheme)Enum.Parse(typeof(GraphTheme), themeName));
            // The enum value's position in Enum.GetValues selects the theme. Example:
            // ExpressionDark is at position 4, the same index LightTheme uses.
            ThemeManager.SetTheme(sciChart, ThemeManager.AllThemes[Array.IndexOf(Enum.GetValues(typeof(GraphTheme)), theme)]);
            ThemeManager.SetTheme(sciChartOverview, ThemeManager.AllThemes[Array.IndexOf(Enum.GetValues(typeof(GraphTheme)), theme)]);
        }

        public void GetInitialGraphScale(ref double xMin, ref double xMax, ref double yMin, ref double yMax)
        {
            // Returns the raw data extent widened by the current shifts, or just the extents when
            // the shifts are 0.
            xMin = InitialHorizontalMin - xAxisShift;
            xMax = InitialHorizontalMax + xAxisShift;
            yMin = InitialVerticalMin - yAxisShift;
            yMax = InitialVerticalMax + yAxisShift;
        }

        public void ClearPoints(string curveName)
        {
            XyDataSeries<double, double> series = new XyDataSeries<double, double>(0);
            var curve = GetCurve(curveName);
            if (curve != null)
            {
                // An existing series is emptied. Otherwise a line annotation of that name
                // collapses to a point at 0, 0.
                curve.DataSeries = series;
            }
            else if (annotationNames.Contains(curveName + "Line"))
            {
                sciChart.Annotations[annotationNames.IndexOf(curveName + "Line")].X1 = 0;  //horizontal
                sciChart.Annotations[annotationNames.IndexOf(curveName + "Line")].X2 = 0;  //horizontal
                sciChart.Annotations[annotationNames.IndexOf(curveName + "Line")].Y1 = 0;  //vertical
                sciChart.Annotations[annotationNames.IndexOf(curveName + "Line")].Y2 = 0; //vertical
            }
        }

        public void ClearCurveStartingWith(string curveName)
        {
            // Unlike ClearPoints, matching series are removed from the chart entirely. The
            // snapshot lets the removal run safely.
            List<IRenderableSeries> annots = GetAllCurvesStartingWith(curveName).ToList();
            foreach (var annot in annots)
            {
                sciChart.RenderableSeries.Remove(annot);
            }
        }
        
        /// <summary>
        /// Pads one axis so the plot keeps the requested width-to-height ratio. Only one shift is
        /// ever non-zero. The value is the pixel surplus divided by the partition count and halved
        /// for each side. ApplyAutoScale multiplies it by the data span, while Draw and SetAxes add
        /// it as data units.
        /// </summary>
        public void GetGraphShift(double AspectRatio, ref double xShift, ref double yShift)
        {
            xAxisShift = 0;
            yAxisShift = 0;

            System.Windows.Size renderSize = this.sciChart.RenderSize;
            // Too narrow for the ratio means the height is too large. Example: a 400 by 600 render
            // at ratio 1 gives a surplus of 200 pixels and a Y shift of 200 / 260 / 2 ≈ 0.385.
            if (this.sciChart.ActualWidth < this.sciChart.ActualHeight * AspectRatio)
            {
                double ratioHeight = renderSize.Width / AspectRatio;
                yAxisShift = Math.Abs((renderSize.Height - ratioHeight) / V_PARTITIONS) / 2;
            }
            else
            {
                double ratioWidth = renderSize.Height * AspectRatio;
                xAxisShift = Math.Abs((renderSize.Width - ratioWidth) / H_PARTITIONS) / 2;
            }

            xShift = xAxisShift;
            yShift = yAxisShift;
        }

        public int NumberOfSeriesPoints(string curveName)
        {
            try
            {
                // A missing curve gives 0 through the caught null reference.
                return GetCurve(curveName).DataSeries.Count;
            }
            catch (NullReferenceException) { return 0; }
        }

        public void SetDensityOfPoints(int[,] densityOfPoints, int smoothingWindow)
        {

        }

        public void SetDensityOfPoints(PointList DensityGraphPointsOfX, PointList DensityGraphPointsOfY)
        {

        }

        public void RefreshGraphWithoutAxisChange()
        {

        }

        #endregion

        #region ScaleHandling
        public void UnzoomAll(AutoScaleInfo info)
        {
            // Clearing IsZooming first is what lets the Refresh below run after a user zoom.
            IsZooming = false;
            Refresh(info);
        }

        /// <summary>
        /// Fits the primary X axis and one Y axis to every curve bound to that Y axis, hidden ones
        /// included. Log axes are fitted in decades, padding comes from the desired aspect ratio,
        /// and both axes get a margin. AutoscaleRunning stays true during the change, so
        /// VisibleRangeChanged does not treat the result as user input.
        /// </summary>
        public void ApplyAutoScale(int _YAxisIndex = 0, bool IsPositive = false)
        {
            try
            {
                if (IsZooming || sciChart.RenderableSeries.Count < _YAxisIndex)
                {
                    return;
                }

                AutoscaleRunning = true;

                // GetCurves matches on the YAxisId built from the index. YAxes is then read by
                // position, so the Ids must follow axis positions.
                List<IRenderableSeries> VisibleCurves = GetCurves(_YAxisIndex);

                //Find Min/Max values for Y Axes
                if (VisibleCurves.Count() > 0)
                {
                    double yMin = double.MaxValue;
                    double yMax = double.MinValue;
                    double xMin = double.MaxValue;
                    double xMax = double.MinValue;

                    foreach (IRenderableSeries curve in VisibleCurves)
                    {
                        // Combines the data extents of all matching curves. Each data series must
                        // report min and max values that convert to double.
                        var xMinTemp = (double)curve.DataSeries.XMin;
                        if (xMinTemp < xMin)
                        {
                            xMin = xMinTemp;
                        }

                        var xMaxTemp = (double)curve.DataSeries.XMax;
                        if (xMaxTemp > xMax)
                        {
                            xMax = xMaxTemp;
                        }

                        var yMinTemp = (double)curve.DataSeries.YMin;
                        if (yMinTemp < yMin)
                        {
                            yMin = yMinTemp;
                        }

                        var yMaxTemp = (double)curve.DataSeries.YMax;
                        if (yMaxTemp > yMax)
                        {
                            yMax = yMaxTemp;
                        }
                    }

                    bool islog = sciChart.YAxes[_YAxisIndex].IsLogarithmicAxis;

                    if (islog)
                    {
                        // A zero minimum cannot be taken as a logarithm, so the smallest positive
                        // Y across the curves is used instead. If there is none, yMin stays equal
                        // to yMax.
                        if (yMin == 0)
                            {
                                yMin = yMax;
                                foreach (IRenderableSeries curve in VisibleCurves)
                                {
                                    List<double> positiveValues = new List<double>();
                                    foreach (double val in curve.DataSeries.YValues)
                                        if (val > 0)
                                            positiveValues.Add(val);
                                    if (positiveValues.Count > 0)
                                    {
                                        double minTemp = positiveValues.Min();
                                        if (minTemp < yMin)
                                        {
                                            yMin = minTemp;
                                        } 
                                    }
                                }
                            }

                        // Log axes are fitted in decades. Example: y 1..1000 becomes 0..3, the 5%
                        // margin makes it −0.15..3.15, and converting back gives about
                        // 0.708..1412.5.
                        yMin = Math.Log10(yMin);
                        yMax = Math.Log10(yMax);   
                    }

                    if (isColorGraded)
                    {
                        // Colour-graded plots fit Y to the raw data extent, not to the heat map
                        // series' cell coordinates.
                        yMin = InitialY.Min();
                        yMax = InitialY.Max();
                    }

                    double yRange = yMax - yMin;

                    double xRange = xMax - xMin;
                    // DesiredAspectRatio defaults to 0, not NaN, so this branch runs unless NaN
                    // was assigned. The raw data extent is taken only when there is one and the
                    // axis is linear; a log axis keeps its extent in decades.
                    if (!double.IsNaN(desiredAspectRatio))
                    {
                        if (InitialY != null && !islog)
                        {
                            yMin = InitialY.Min();
                            yMax = InitialY.Max();
                        }
                        double percentShiftX = 0;
                        double percentShiftY = 0;

                        // The shift from GetGraphShift is scaled by each data span before it is
                        // applied. Example: a Y shift of 0.385 with a span of 10 widens each side
                        // by 3.85.
                        GetGraphShift(desiredAspectRatio, ref percentShiftX, ref percentShiftY);
                        percentShiftX *= xMax - xMin;
                        percentShiftY *= yMax - yMin;

                        xMin = xMin - percentShiftX;
                        xMax = xMax + percentShiftX;


                        yMin = yMin - percentShiftY;
                        yMax = yMax + percentShiftY;
                        yRange = yMax - yMin;
                    }
                    else
                        sciChart.ZoomExtents();



                    if (yMin != yMax)
                    {
                        yMin = yMin - yRange * 0.05;
                        yMax = yMax + yRange * 0.05;
                    }


                    // X gets a 2% margin on each side. Example: 0..50 becomes −1..51.
                    xMin = xMin - xRange * 0.02;
                    xMax = xMax + xRange * 0.02;


                    sciChart.XAxes[0].VisibleRange = new DoubleRange(xMin, xMax);

                    try
                    {
                        if (!double.IsInfinity(yMin) && !double.IsInfinity(yMax))
                        {
                            // A flat range is opened by one unit each side, which on a log axis
                            // means one decade. Example: all values 10 give 1..100.
                            if (yMin == yMax)
                            {
                                yMin--;
                                yMax++;
                            }

                            if (islog)
                            {
                                yMin = Math.Pow(10, yMin);
                                yMax = Math.Pow(10, yMax);
                                
                            }

                            // Positive mode pins the minimum to 0 and keeps the maximum above 0 on
                            // linear axes.
                            if (IsPositive && !islog)
                            {
                                yMin = 0;
                                yMax = Math.Max(yMax, 1e-12);
                            }

                            sciChart.YAxes[_YAxisIndex].VisibleRange = new DoubleRange(yMin, yMax);
                        }
                    }
                    catch (NullReferenceException) { }
                }

                AutoscaleRunning = false;
            }
            catch (NullReferenceException) { }
        }

        private System.Windows.Size MeasureOverride(System.Windows.Size constraint, double AspectRatio)
        {
            try
            {
                // The chart is measured at the largest size of the ratio inside the constraint.
                // With an infinite constraint, the chart's desired size is expanded to the ratio
                // instead.
                constraint = SizeToRatio(constraint, AspectRatio, false);
                sciChart.Measure(constraint);
                if (double.IsInfinity(constraint.Width) || double.IsInfinity(constraint.Height))
                {
                    return SizeToRatio(this.sciChart.DesiredSize, AspectRatio, true);
                }
                return constraint;
            }
            catch (NullReferenceException)
            {
                return new System.Windows.Size(0, 0);
            }
        }

        private System.Windows.Size ArrangeOverride(System.Windows.Size arrangeSize, double AspectRatio)
        {
            try
            {
                // The chart is arranged at the ratio size and centred. Example: a 400 by 300 slot
                // at ratio 2 gives 400 by 200, with left 0 and top 50. The full slot size is
                // reported back.
                System.Windows.Size newSize = SizeToRatio(arrangeSize, AspectRatio, false);

                double horizDifference = arrangeSize.Width - newSize.Width;
                double vertDifference = arrangeSize.Height - newSize.Height;

                double top = 0, left = 0;
                if (!double.IsNaN(horizDifference) && !Double.IsInfinity(horizDifference))
                {
                    left = horizDifference / 2;
                }

                if (!double.IsNaN(vertDifference) && !Double.IsInfinity(vertDifference))
                {
                    top = vertDifference / 2;
                }

                System.Windows.Rect rect = new System.Windows.Rect(new System.Windows.Point(left, top), newSize);
                sciChart.Arrange(rect);
            }
            catch (NullReferenceException) { };
            return arrangeSize;
        }

        /// <summary>
        /// Fits a size to the aspect ratio, where the ratio is width divided by height. With expand
        /// false, the result is the largest box of that ratio that fits inside the size. With
        /// expand true, it is the smallest box of that ratio that contains the size. Example: for
        /// 400x300 at ratio 2, widthFromHeight = 300*2 = 600 and heightFromWidth = 400/2 = 200.
        /// Shrinking gives min(600,400) by min(200,300), which is 400x200.
        /// </summary>
        private System.Windows.Size SizeToRatio(System.Windows.Size size, double aspectRatio, bool expand)
        {
            double heightFromWidth = size.Width / aspectRatio;
            double widthFromHeight = size.Height * aspectRatio;

            if (expand)
            {
                widthFromHeight = Math.Max(widthFromHeight, size.Width);
                heightFromWidth = Math.Max(heightFromWidth, size.Height);
            }
            else
            {
                widthFromHeight = Math.Min(widthFromHeight, size.Width);
                heightFromWidth = Math.Min(heightFromWidth, size.Height);
            }
            return new System.Windows.Size(widthFromHeight, heightFromWidth);
        }
        #endregion

        private void EnableZoomEvent()
        {
            // Density views zoom on both axes; periodic density views also pan. Every other view
            // zooms along X only.
            if (isColorGraded)
            {
                if (isPeriodic)
                    EnablePanAndZoom();
                else
                    EnableZoomXY();
            }
            else
                EnableZoomX();
        }

        #region Interface Functions

        public void SetCurveColor(string name, System.Windows.Media.Color color)
        {
            var curves = GetAllCurves(name);
            try
            {
                foreach (IRenderableSeries curve in curves)
                {
                    curve.Stroke = color;
                }
            }
            catch (NullReferenceException) { }
        }

        public void ResetMarkersColor(string selectedMarker = null)
        {
            // All four marker names are first reset to red, then the selected one, if any, is set
            // to yellow. The lookup goes through SetCurveColor, which matches renderable series by
            // name.
            SetCurveColor("HorizontalMarker1", Colors.Red);
            SetCurveColor("HorizontalMarker2", Colors.Red);
            SetCurveColor("VerticalMarker1", Colors.Red);
            SetCurveColor("VerticalMarker2", Colors.Red);

            if (selectedMarker != null)
                SetCurveColor(selectedMarker, Colors.Yellow);
        }

        public void SetYAxesScale(double yMin, double yMax)
        {
            try
            {
                sciChart.YAxis.VisibleRange.SetMinMax(yMin, yMax);
            }
            catch (NullReferenceException) { }
        }

        public void SetScaleToDefault()
        {
            sciChart.ZoomExtents();
        }
        public void GetYValueScale(ref double minY, ref double maxY)
        {
            try
            {
                // The raw data extent, not the visible range. With no data yet, the
                // ArgumentNullException is caught and the refs keep their values.
                minY = InitialY.Min();
                maxY = InitialY.Max();
            }
            catch (ArgumentNullException) { }
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Export Graph Capture";
            saveFileDialog.Filter = "bmp files (*.bmp)|*.bmp|png files (*.png)|*.png";
            // FilterIndex is 1-based, so 2 preselects PNG. Any extension other than .bmp is saved
            // as PNG.
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is written.
            if (saveFileDialog.FileName != "")
            {
                try
                {
                    ExportType exportType = (System.IO.Path.GetExtension(saveFileDialog.FileName).ToLower() == ".bmp") ? ExportType.Bmp : ExportType.Png;
                    this.ExportToFile(saveFileDialog.FileName, exportType);
                    System.Windows.Forms.MessageBox.Show("Graph Capture saved successfully");
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Unable To save capture.");
                }



            }
        }

        public void ChangeOverviewVisibility(bool isVisible)
        {
            if (isVisible)
            {
                this.sciChartOverview.Visibility = System.Windows.Visibility.Visible;
                this.grid.RowDefinitions[1].Height = GridLength.Auto;
            }
            else
            {
                this.sciChartOverview.Visibility = System.Windows.Visibility.Collapsed;
                this.grid.RowDefinitions[1].Height = new GridLength(0);
            }
        }

        public void SetXAxesScaleLimits(double xMin, double xMax)
        {
            // Sets the range, padded by xAxisShift, and pins the range limit to it, the same way
            // Draw does on its first run.
            sciChart.XAxes[0].VisibleRange.SetMinMax(xMin - xAxisShift, xMax + xAxisShift);
            sciChart.XAxes[0].VisibleRangeLimit = sciChart.XAxes[0].VisibleRange;
        }

        public void ExportToFile(string filename, ExportType ExportType)
        {
            try
            {
                this.sciChart.ExportToFile(filename, ExportType, false);
            }
            catch (NullReferenceException) { }
        }

        public int AddYAxis(string name, System.Windows.Media.Color color)
        {
            var colorBrush = new SolidColorBrush(color);
            // The new axis's index is the count before adding. Its Id follows the same rule, so
            // the first added axis gets "1".
            int newAxisIndex = sciChart.YAxes.Count;

            var axis = new NumericAxis
            {
                AxisTitle = name,
                Id = getCurveYAxisId(newAxisIndex),
                AxisAlignment = AxisAlignment.Left,
                TickTextBrush = colorBrush
            };
            sciChart.YAxes.Add(axis);
            return newAxisIndex;
        }

        public void AddPoint(int CurveIndex, double x, double y)
        {
            try
            { 
                ((XyDataSeries<double, double>)sciChart.RenderableSeries[CurveIndex].DataSeries).Append(x, y);
            }
            catch (ArgumentOutOfRangeException) { }
        }

        public int GetYAxisId(string name)
        {
            int yAxisId = -1;
            for (int i = 0; i < sciChart.YAxes.Count; i++)
            {
                // The first axis with that title wins. "DefaultAxisId" does not parse, so it maps
                // to 0, and -1 means no axis has that title.
                if (sciChart.YAxes[i].AxisTitle == name)
                {
                    if (!int.TryParse(sciChart.YAxes[i].Id, out yAxisId))
                    {
                        yAxisId = 0;
                    }
                    break;
                }
            }

            return yAxisId;
        }

        public void RemoveSelectedCurve(int CurveIndex)
        {
            try
            {
                // Assumes series i is bound to axis i. The series and the axis at that index are
                // removed together, and later entries are renumbered down by one.
                sciChart.RenderableSeries.RemoveAt(CurveIndex);
                sciChart.YAxes[CurveIndex].AxisTitle = "";
                if (sciChart.YAxes.Count > 1)
                {
                    sciChart.YAxes.RemoveAt(CurveIndex);
                }

                // Example: axes with Ids DefaultAxisId, 1, 2, 3 and index 1 removed leave 2 and 3
                // at positions 1 and 2. They become "1" and "2", and the series at those positions
                // are rebound to match. An Id that does not parse stops the renumbering.
                for (int i = CurveIndex; i < sciChart.RenderableSeries.Count; ++i)
                {
                    int yAxisId = 0;
                    if (!int.TryParse(sciChart.YAxes[i].Id, out yAxisId))
                    {
                        return;
                    }

                    if (yAxisId > 0)
                    {
                        sciChart.YAxes[i].Id = getCurveYAxisId(yAxisId - 1);
                        sciChart.RenderableSeries[i].YAxisId = getCurveYAxisId(yAxisId - 1);
                    }
                }
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void SetYAxesTitle(int index, string title)
        {
            try
            {
                sciChart.YAxes[index].AxisTitle = title;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void SetYAxesFormat(int index, string format)
        {
            try
            {
                sciChart.YAxes[index].TextFormatting = format;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public void RemoveCurve(string axisName, string curveName)
        {
            int yAxisId = GetYAxisId(axisName);

            // The snapshot lets the removal run safely. After removal, the axis is dropped only if
            // no series, visible or hidden, is still bound to it.
            var curves = GetAllCurves(curveName).ToList();
            foreach (IRenderableSeries curve in curves)
            {
                sciChart.RenderableSeries.Remove(curve);
            }
            
            var visibleCurves = GetCurves(yAxisId);

            // An unknown axis name gives -1 and skips this step. A sole remaining axis is only
            // blanked, never removed.
            if (yAxisId >= 0 && visibleCurves.Count == 0)
            {
                sciChart.YAxes[yAxisId].AxisTitle = "";
                if (sciChart.YAxes.Count > 1)
                {
                    sciChart.YAxes.RemoveAt(yAxisId);
                    // Ids above the removed one shift down by one. Example: removing axis 1 from
                    // DefaultAxisId, 1, 2 leaves "2", which becomes "1". Series bound to "2" are
                    // rebound to "1" below.
                    for (int i = yAxisId; i < sciChart.YAxes.Count; ++i)
                    {
                        int axisNumber = 0;
                        if(!int.TryParse(sciChart.YAxes[i].Id, out axisNumber))
                        {
                            continue;
                        }
                        if (axisNumber > yAxisId)
                        {
                            sciChart.YAxes[i].Id = getCurveYAxisId(axisNumber-1);
                        }
                    }

                    for (int i = 0; i < sciChart.RenderableSeries.Count; ++i)
                    {
                        int axisNumber = 0;
                        if (!int.TryParse(sciChart.RenderableSeries[i].YAxisId, out axisNumber))
                        {
                            continue;
                        }
                        if (axisNumber > yAxisId)
                        {
                            sciChart.RenderableSeries[i].YAxisId = getCurveYAxisId(axisNumber - 1);
                        }
                    }
                }
            }
        }

        public void RemoveCurvesEndingwith(string name)
        {
            var curves = GetAllCurvesEndingWith(name).ToList();
            foreach (IRenderableSeries curve in curves)
            {
                sciChart.RenderableSeries.Remove(curve);
            }
        }

        public void AddSeries(string name, double[] x, double[] y, bool Append, CurveStyle style)
        {
            var curve = GetCurve(name);

            // The style's opacity replaces the alpha channel of its colour for every stroke and
            // fill below.
            style.color = System.Windows.Media.Color.FromArgb(style.Opacity, style.color.R, style.color.G, style.color.B);

            if (curve != null)
            {
                curve.IsVisible = true;
                // An existing series is shown and rebound to the style's axis. It then either has
                // the points appended or gets a fresh data series, depending on Append.
                curve.YAxisId = getCurveYAxisId(style.YAxisIndex);

                curve.Stroke = style.color;
                var existingData = curve.DataSeries as XyDataSeries<double, double>;
                // Appending needs the existing data to be an XyDataSeries of doubles; the
                // replacing path accepts any series.
                if (Append)
                    existingData.Append(x, y);
                else
                {
                    var data = new XyDataSeries<double> { AcceptsUnsortedData = !style.IsSorted };
                    data.Append(x, y);
                    data.SeriesName = name;
                    curve.DataSeries = data;
                }
            }
            else
            {
              var data = new XyDataSeries<double> { AcceptsUnsortedData = !style.IsSorted };

              data.Append(x, y);
              data.SeriesName = name;
              switch (style.annotationType)
              {
                case AnnotationType.LineAndBoxAnnotation:
                        var lineAndBoxSeries = new FastLineRenderableSeries() { DataSeries = data, Stroke = style.color };
                        lineAndBoxSeries.PointMarker = GetPointMarker(PointShape.Square, style.color, style.Fill);
                        if (style.YAxisIndex != 0)
                        {
                            lineAndBoxSeries.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(lineAndBoxSeries);
                        break;
                  case AnnotationType.LineSeries:
                  // Unknown annotation types fall through to a plain line series.
                  default:
                        var lineRenderableSeries = new FastLineRenderableSeries() { StrokeThickness = 1, DataSeries = data, Stroke = style.color, PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill) };
                        // A dash pattern is applied only when its first length is positive.
                        if (style.dashArray != null)
                            if (style.dashArray.Length > 0 && style.dashArray[0] > 0)
                            {
                                lineRenderableSeries.StrokeDashArray = style.dashArray;
                            }

                        if (style.YAxisIndex != 0)
                        {
                            lineRenderableSeries.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(lineRenderableSeries);
                        break;
                  case AnnotationType.ScatterSeries:
                        var scatterRS = new XyScatterRenderableSeries { DataSeries = data, PointMarker = GetPointMarker(style.pointMarker, style.color, style.Fill) };

                        if (style.YAxisIndex != 0)
                            scatterRS.YAxisId = style.YAxisIndex.ToString();
                        sciChart.RenderableSeries.Add(scatterRS);
                        break;
                  case AnnotationType.Histogram:
                        var fastMountain = new FastMountainRenderableSeries()
                        {
                            Fill = new SolidColorBrush(style.color),
                            Stroke = style.color,
                            StrokeThickness = 2,
                            Width = 3,
                            Height = 3,
                            DataSeries = data
                        };
                        if (style.YAxisIndex != 0)
                        {
                            fastMountain.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(fastMountain);
                        break;
                  case AnnotationType.BarSeries:
                        var barSeries = new StackedColumnRenderableSeries()
                        {
                            Fill = style.Fill ? new SolidColorBrush(style.color): System.Windows.Media.Brushes.Transparent,
                            Stroke = style.color,
                            StrokeThickness = 2,
                            StackedGroupId = name,
                            DataPointWidth = 0.3,
                            Spacing = 0,
                            SpacingMode = SpacingMode.Absolute,
                            DataSeries = data
                        };
                        if (style.YAxisIndex != 0)
                        {
                            barSeries.YAxisId = style.YAxisIndex.ToString();
                        }
                        sciChart.RenderableSeries.Add(barSeries);
                      break;
              }

              // Every new series adds one more subscription. The handler only sets a flag from
              // current state, so the repeats compute the same value.
              sciChart.XAxes[0].VisibleRangeChanged += SciChartGraph_VisibleRangeChanged;
              this.firstRun = false;
            }
        }

        private void SciChartGraph_VisibleRangeChanged(object sender, VisibleRangeChangedEventArgs e)
        {
            // A range change after the first draw that did not come from autoscale marks the view
            // as zoomed. That pauses ApplyAutoScale and Refresh(info) until UnzoomAll; a change
            // made by autoscale resets the flag to false.
            IsZooming = (!firstRun && !AutoscaleRunning);
        }

        public void ShowCurvesEndingwith(string name, bool status)
        {
            var curves = GetAllCurvesEndingWith(name);
            foreach (IRenderableSeries curve in curves)
            {
                curve.IsVisible = status;
            }
        }

        public void ClearGraph()
        {
            try
            {
                // Slot 0 is removed too, so Draw's slot-0 access has nothing to work on until a
                // series is added again.
                sciChart.RenderableSeries.Clear();
            }
            catch (NullReferenceException) { }
        }


        private SciChart.Charting.Visuals.PointMarkers.IPointMarker GetPointMarker(PointShape pointMarker, System.Windows.Media.Color color, bool isFilled = false)
        {
            double markerSize = 6;
            // Markers are 6 pixels and hollow unless filled is requested. ScatterPoint is always
            // filled; unknown shapes give a filled 3-pixel ellipse.
            var fillColor = isFilled ? color : System.Windows.Media.Colors.Transparent;
            switch (pointMarker)
            {
                case PointShape.Cross:
                    return new SciChart.Charting.Visuals.PointMarkers.CrossPointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.Triangle:
                    return new SciChart.Charting.Visuals.PointMarkers.TrianglePointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.TriangleDown:
                    return new SciChart.Charting.Visuals.PointMarkers.InvertedTrianglePointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.XCross:
                    return new SciChart.Charting.Visuals.PointMarkers.XPointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.Square:
                    return new SciChart.Charting.Visuals.PointMarkers.SquarePointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.Ellipse:
                    return new SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.ScatterPoint:
                    return new SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker()
                    {
                        Fill = color,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                case PointShape.Diamond:
                    return new DiamondPointMarker()
                    {
                        Fill = fillColor,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = markerSize,
                        Height = markerSize
                    };
                default:
                    return new SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker()
                    {
                        Fill = color,
                        Stroke = color,
                        StrokeThickness = 1,
                        Width = 3,
                        Height = 3
                    };
            }
        }

        private String getCurveYAxisId(int id)
        {
            // 0 and negative indices map to "DefaultAxisId"; others map to their number. Example:
            // 2 gives "2".
            return (id > 0) ? id.ToString() : "DefaultAxisId";
        }

        public void RemoveYAxis(string axisName)
        {
            int yAxisId = GetYAxisId(axisName);
            // Every series bound to the axis is removed, hidden ones included, before the axis
            // itself is removed and the higher Ids are renumbered.
            var curves = GetCurves(yAxisId);
            
            for (int i = 0; i < curves.Count(); ++i)
            {
                sciChart.RenderableSeries.Remove(curves[i]);
            }

            if (yAxisId >= 0)
            {
                sciChart.YAxes[yAxisId].AxisTitle = "";
                if (sciChart.YAxes.Count > 1)
                {
                    sciChart.YAxes.RemoveAt(yAxisId);

                    for (int i = yAxisId; i < sciChart.YAxes.Count; ++i)
                    {
                        int axisNumber = 0;
                        if (!int.TryParse(sciChart.YAxes[i].Id, out axisNumber))
                        {
                            continue;
                        }
                        if (axisNumber > yAxisId)
                        {
                            // Same renumbering as RemoveCurve. An axis numbered 1 falls back to
                            // "DefaultAxisId".
                            sciChart.YAxes[i].Id = (axisNumber == 1) ? "DefaultAxisId" : (axisNumber - 1).ToString();
                        }
                    }

                    for (int i = 0; i < sciChart.RenderableSeries.Count; ++i)
                    {
                        int axisNumber = 0;
                        if (!int.TryParse(sciChart.RenderableSeries[i].YAxisId, out axisNumber))
                        {
                            continue;
                        }
                        if(axisNumber>yAxisId)
                        {
                            sciChart.RenderableSeries[i].YAxisId = (axisNumber == 1) ? "DefaultAxisId" : (axisNumber - 1).ToString();
                        }
                    }
                }
            }
        }
        public void SetYAxisType(int axisID, AxisInfo info)
        {
            try
            {
                var colorBrush = new SolidColorBrush(info.color);
                

                switch (info.type)
                {
                    // The axis at the index is replaced, keeping the Id derived from that index,
                    // so series bound by Id follow the new axis. Logarithmic axes use base 10 and
                    // E notation; types other than the two handled leave the axis unchanged.
                    case AxisNumericType.Logarithmic:
                        var logAxis = new LogarithmicNumericAxis
                        {
                            AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                            TickTextBrush = colorBrush,
                            Id = getCurveYAxisId(axisID),
                            AxisTitle = info.name,
                            TextFormatting = info.format,
                            LogarithmicBase = 10,
                            ScientificNotation = ScientificNotation.E,
                        };
                        sciChart.YAxes[axisID] = logAxis;
                        break;
                    case AxisNumericType.Linear:
                        var linearAxis = new NumericAxis
                        {
                            AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                            TickTextBrush = colorBrush,
                            Id = getCurveYAxisId(axisID),
                            AxisTitle = info.name,
                            TextFormatting = info.format,
                        };
                        sciChart.YAxes[axisID] = linearAxis;
                        break;
                }
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }

        public int AddYAxis(AxisInfo info)
        {
            var colorBrush = new SolidColorBrush(info.color); 
            // Returns the new axis's index, the count before adding, which is also the basis of
            // its Id.
            int nCurves  = sciChart.YAxes.Count;

            switch (info.type)
            {
                case AxisNumericType.Logarithmic:
                    var logAxis = new LogarithmicNumericAxis
                    {
                        AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                        TickTextBrush = colorBrush,    
                        Id = getCurveYAxisId(nCurves),
                        AxisTitle = info.name,
                        TextFormatting = info.format,
                        LogarithmicBase = 10,
                        ScientificNotation=ScientificNotation.E,
                    };
                    sciChart.YAxes.Add(logAxis);
                    break;
                case AxisNumericType.Linear:
                    var linearAxis = new NumericAxis
                    {
                        AxisAlignment = info.alignment == Alignment.Left ? AxisAlignment.Left : AxisAlignment.Right,
                        TickTextBrush = colorBrush,
                        Id = getCurveYAxisId(nCurves),
                        AxisTitle = info.name,
                        TextFormatting = info.format
                    };
                    sciChart.YAxes.Add(linearAxis);
                    break;
            }

            return nCurves;
        }

        public void SetXAxisTitle(string title, string format)
        {
            try
            {  
                sciChart.XAxes[0].AxisTitle = title;
                sciChart.XAxes[0].TextFormatting = format;
            }
            catch (NullReferenceException) { }
            catch (ArgumentOutOfRangeException) { }
        }
        public void Refresh(AutoScaleInfo info)
        {
            try
            {
                // A user zoom leaves every range untouched until UnzoomAll.
                if (IsZooming)
                {
                    return;
                }
                AutoscaleRunning = true;

                // X is fitted first, because each Y axis then looks only at points at or beyond
                // the new X minimum.
                RefreshX(info.windowWidth);

                for (int i = 0; i < sciChart.YAxes.Count; ++i)
                {
                    RefreshYAxes(i,info);
                }

                AutoscaleRunning = false;
            }
            catch (NullReferenceException)
            {

            }
        }

        private void RefreshYAxes(int _YAxisIndex, AutoScaleInfo info)
        {
            try
            {
                // Only visible series on this axis count, and only their points whose X is at or
                // beyond the visible minimum. A series that is not an XyDataSeries of doubles
                // throws, which skips this axis only.
                var VisibleCurves = GetVisibleCurves(_YAxisIndex);
                bool isLogarithmicAxis = sciChart.YAxes[_YAxisIndex].IsLogarithmicAxis;
                var yMin = double.MaxValue;
                var yMax = double.MinValue;
                var visibleXMin = (double)sciChart.XAxes[0].VisibleRange.Min;
                if (isLogarithmicAxis)
                    {
                        foreach (IRenderableSeries curve in VisibleCurves)
                        {
                        var ds=curve.DataSeries as XyDataSeries<double, double>;
                        if (curve.IsVisible)
                        {
                            
                            var nCount= ds.Count;
                            for(int i= nCount-1; i>=0; --i)
                            {
                                if(ds.XValues[i]>=visibleXMin)
                                {
                                    var y = ds.YValues[i];
                                    // Log axes ignore non-positive values for the minimum.
                                    if (y < yMin && y>0)
                                        yMin = y;
                                    if (y > yMax)
                                        yMax = y;
                                }
                            }
                        }
                    }
                        // A span under one decade is widened by half a decade each side. Example:
                        // 2..8 becomes about 0.632..25.3.
                        if (yMax / yMin < 10)
                        {
                            yMin = yMin / Math.Pow(10, 0.5);
                            yMax = yMax * Math.Pow(10, 0.5);
                        }

                        yMin = Math.Log10(yMin);
                        yMax = Math.Log10(yMax);
                    }
                else
                {
                    foreach (IRenderableSeries curve in VisibleCurves)
                    {
                        var ds = curve.DataSeries as XyDataSeries<double, double>;
                        if (curve.IsVisible)
                        {

                            int nCount = ds.Count;
                            for (int i = nCount - 1; i >= 0; --i)
                            {
                                if (ds.XValues[i] >= visibleXMin)
                                {
                                    var y = ds.YValues[i];
                                    if (y < yMin)
                                        yMin = y;
                                    if (y > yMax)
                                        yMax = y;
                                }
                            }
                        }
                    }
                }


                var yRange = yMax - yMin;

                // With no points in view, yMax minus yMin overflows to negative infinity. The
                // padded bounds become infinite, so the check below leaves the axis unchanged.
                if (yMin != yMax)
                {
                    // A 5% margin on each side. Example: 0..100 becomes −5..105.
                    yMin = yMin - yRange * 0.05;
                    yMax = yMax + yRange * 0.05;
                }
                if (!Double.IsInfinity(yMin) && !Double.IsInfinity(yMax))
                {
                    if (yMin == yMax)
                    {
                        yMin--;
                        yMax++;
                    }
                    if (isLogarithmicAxis)
                    {
                        yMin = Math.Pow(10, yMin);
                        yMax = Math.Pow(10, yMax);

                    }
                    if (info.isPositive && !isLogarithmicAxis)
                    {
                        yMin = 0;
                        yMax = Math.Max(yMax, 1e-12);
                    }
                    sciChart.YAxes[_YAxisIndex].VisibleRange = new DoubleRange(yMin, yMax);
                }

            }catch(NullReferenceException)
            {

            }
            catch(ArgumentOutOfRangeException)
            {

            }

        }
        private void RefreshX(double windowWidth)
        {
            try
            {
                //Find Min/Max values for X Axis
                IEnumerable<IRenderableSeries> VisibleCurves = GetVisibleCurves();

                double xMin = double.MaxValue;
                double xMax = double.MinValue;
                foreach (IRenderableSeries curve in VisibleCurves)
                {
                    if (curve.IsVisible)
                    {
                        var xMinTemp = (double)curve.DataSeries.XMin;
                        if (xMinTemp < xMin)
                        {
                            xMin = xMinTemp;
                        }

                        var xMaxTemp = (double)curve.DataSeries.XMax;
                        if (xMaxTemp > xMax)
                        {
                            xMax = xMaxTemp;
                        }
                    }
                }

                // NaN shows the full extent. Otherwise the last windowWidth units up to max(xMax,
                // windowWidth) are shown. Example: data to 30 with width 10 gives 20..30; data to
                // 4 gives 0..10.
                if (!double.IsNaN(windowWidth))
                {
                    // A width of 0 collapses to 0..0, which the flat-range rule then opens to
                    // 0..0.1.
                    if (windowWidth == 0)
                        xMin = xMax = 0;

                    xMax = Math.Max(xMax, windowWidth);
                    xMin = xMax - windowWidth;
                }

                if (xMin == xMax)
                {
                    xMax = xMin + 0.1;
                }

                double xRange = xMax - xMin;
                // A 2% margin on each side. Example: 20..30 becomes 19.8..30.2.
                xMin = xMin - xRange * 0.02;
                xMax = xMax + xRange * 0.02;

                sciChart.XAxes[0].VisibleRange = new DoubleRange(xMin, xMax);

                
            }
            catch(NullReferenceException) { }
            catch(ArgumentOutOfRangeException) { }
        }

        public void SetXAxisScale(double min,double max,double majorStep)
        {
            try
            {
                sciChart.XAxes[0].VisibleRange.SetMinMax(min, max);
                // Automatic ticks and label culling are turned off, so every majorStep gets a
                // label.
                sciChart.XAxes[0].IsLabelCullingEnabled = false;
                sciChart.XAxes[0].AutoTicks = false;
                sciChart.XAxes[0].MajorDelta = majorStep;
                sciChart.XAxes[0].MinorDelta = majorStep;

            }
            catch (NullReferenceException) { }
            catch(ArgumentOutOfRangeException) { }
        }

        public IRenderableSeries GetCurve(string name)
        {
            // Returns the first series with that exact name, or null.
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve.DataSeries != null && curve.DataSeries.SeriesName != null && curve.DataSeries.SeriesName.Equals(name))
                {
                    return curve;
                }
            }
            return null;
        }

        public IEnumerable<IRenderableSeries> GetAllCurves(string name)
        {
            // A lazy iterator over the live collection; callers that remove or reorder take a
            // snapshot first.
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve.DataSeries != null && curve.DataSeries.SeriesName != null && curve.DataSeries.SeriesName.Equals(name))
                {
                    yield return curve;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetAllCurvesStartingWith(string name)
        {
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve.DataSeries != null && curve.DataSeries.SeriesName != null && curve.DataSeries.SeriesName.StartsWith(name))
                {
                    yield return curve;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetAllCurvesEndingWith(string name)
        {
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve.DataSeries != null && curve.DataSeries.SeriesName != null && curve.DataSeries.SeriesName.EndsWith(name))
                {
                    yield return curve;
                }
            }
        }

        public IEnumerable<VerticalLineAnnotation> GetSelectedAnnotations()
        {
            foreach (VerticalLineAnnotation line in sliceModifier.VerticalLines)
            {
                if (line.IsSelected)
                    yield return line;
            }
        }

        public IEnumerable<IRenderableSeries> GetVisibleCurves()
        {
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve != null && curve.IsVisible)
                {
                    yield return curve;
                }
            }
        }

        public IEnumerable<IRenderableSeries> GetVisibleCurves(int yAxisIndex)
        {
            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                // Unlike GetCurves, hidden curves are skipped. Both match on the Id built from the
                // index.
                if (curve != null && curve.IsVisible && curve.YAxisId.Equals(getCurveYAxisId(yAxisIndex)))
                {
                    yield return curve;
                }
            }
        }

        public List<IRenderableSeries> GetCurves(int yAxisIndex)
        {
            List<IRenderableSeries> results = new List<IRenderableSeries>();

            foreach (IRenderableSeries curve in sciChart.RenderableSeries)
            {
                if (curve != null && curve.YAxisId.Equals(getCurveYAxisId(yAxisIndex)))
                {
                    results.Add(curve);
                }
            }

            return results;
        }

        #endregion


        /// <summary>
        /// Position matters: LightTheme and SetGraphTheme use a value's position as the index into
        /// ThemeManager.AllThemes.
        /// </summary>
        public enum GraphTheme
        {
            BlackSteel,
            BrightSpark,
            Chrome,
            Electric,
            ExpressionDark,
            ExpressionLight,
            Oscilloscope,
            SciChartv4Dark
        }

        public void SuspendGraphUpdate(bool suspend)
        {
            // A second suspend replaces the stored suspender, so only the latest one is disposed
            // on resume. The field is not cleared after disposal.
            if (suspend)
                updateSuspender = this.sciChart.SuspendUpdates();
            else
            {
                if (updateSuspender != null)
                    updateSuspender.Dispose();
            }
                
        }

        public void UpdateGraphFrameRate(double maxRate)
        {
            try
            {
                sciChart.MaxFrameRate = maxRate;
            }
            catch (NullReferenceException) { }
        }
    }
}
