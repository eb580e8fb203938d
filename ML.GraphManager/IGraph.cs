/*
 * Declares what every chart offers the rest of the program: title and theme, events for mouse,
 * selection and marker dragging, and operations grouped into curves and annotations, axes and
 * scaling, zoom, pan and selection, markers and histograms, and surface styling. Callers address
 * curves and annotations by full name, by prefix or suffix, or by index. Scales, mouse coordinates
 * and marker positions come back through ref parameters rather than return values. Colors are WPF
 * Color throughout, except in SetGraphColor, which takes System.Drawing colors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using SciChart.Core;

namespace ML.GraphManager
{
    /// <summary>
    /// Handlers receive only an x value, with no sender.
    /// </summary>
    public delegate void MarkerDragEventHandler(double xValue);
    /// <summary>
    /// Only the sender is passed, with no click position.
    /// </summary>
    public delegate void RightClickEventHandler(object sender);

    /// <summary>
    /// A chart that GraphManager lays out; GraphFactory makes each one.
    /// </summary>
    public interface IGraph
    {
        #region Properties
        string GraphTitle { get; set; }
        bool LightTheme { get; set; }
        #endregion

        #region Events
        event EventHandler StopAutoScalingRequestedByGraph;
        event EventHandler GraphMousedown;
        /// <summary>
        /// This event uses the Windows Forms mouse handler, so its handlers get
        /// System.Windows.Forms.MouseEventArgs, unlike the WPF types used elsewhere.
        /// </summary>
        event System.Windows.Forms.MouseEventHandler GraphMouseMove;
        event EventHandler SeriesSelection;
        event MarkerDragEventHandler OnMarkerDrag;
        event RightClickEventHandler OnRightMouseClick;
        event EventHandler MarkersDrag;
        #endregion

        #region Curves and annotations
        /// <summary>
        /// Color may be left out, in which case it is passed as null.
        /// </summary>
        void Draw(string curveName, double[] x, double[] y, InitialGraphType initialGraphType, Color? color = null);
        void AddSeries(string name, double[] x, double[] y, bool Append, CurveStyle style);
        void AddAnnotation(string name, AnnotationType annotationType, Color color, bool fillArea, double[] x, double[] y, int _YAxisIndex = 0);
        void AddColoringAnnotation(List<string> curvesName, List<SortedDictionary<double, double>> curvesValue, List<Color> colors);
        void ShowAnnotation(string name, bool bringToFront = false, bool sendToBack = false);
        void ShowAnnotationStarting(string name, bool bringToFront = false, bool sendToBack = false);
        void HideAnnotation(string name);
        void HideAnnotationStarting(string name);
        void ShowCurvesEndingwith(string name, bool status);
        void Clear(string name);
        void ClearGraph();
        void ClearPoints(string curveName);
        void ClearCurveStartingWith(string curveName);
        void RemoveCurve(string axisName, string curveName);
        void RemoveCurveAt(int index);
        void RemoveCurvesEndingwith(string name);
        void RemoveSelectedCurve(int CurveIndex);
        void HideAndClearAll();
        int GetNumberOfCurves();
        int NumberOfSeriesStartingWith(string curveName);
        int NumberOfSeriesPoints(string curveName);
        /// <summary>
        /// Two forms: a count grid with a smoothing window, or separate point lists for the X and Y
        /// densities.
        /// </summary>
        void SetDensityOfPoints(int[,] densityOfPoints, int smoothingWindow);
        void SetDensityOfPoints(PointList DensityGraphPointsOfX, PointList DensityGraphPointsOfY);
        #endregion

        #region Axes and scales
        void SetAxes(double x1Max, string x1Unit, double x2Max, string x2Unit, string yUnit);
        void SetAxesSteps();
        void SetXAxisScale(double min, double max, double majorStep);
        void SetXAxesScaleLimits(double xMin, double xMax);
        void SetXAxisTitle(string title, string format);
        void SetYAxesScale(double yMin, double yMax);
        void SetYAxesTitle(int index, string title);
        void SetYAxesFormat(int index, string format);
        void SetYAxisType(int axisID, AxisInfo info);
        int AddYAxis(string name, Color color);
        int AddYAxis(AxisInfo info);
        void RemoveYAxis(string axisName);
        void ClearYAxis();
        void SetScaleToDefault();
        /// <summary>
        /// The four ref arguments are overwritten with the scale of the chosen X axis, which
        /// defaults to axis 0.
        /// </summary>
        void GetGraphMinMaxScale(ref double minX, ref double maxX, ref double minY, ref double maxY, int xAxisId = 0);
        void GetYValueScale(ref double minY, ref double maxY);
        void GetInitialGraphScale(ref double xMin, ref double xMax, ref double yMin, ref double yMax);
        /// <summary>
        /// The shifts come back through the ref arguments.
        /// </summary>
        void GetGraphShift(double AspectRatio, ref double xShift, ref double yShift);
        /// <summary>
        /// eX and eY go in; the data coordinates come back through xCoord and yCoord.
        /// </summary>
        void GetMouseCoordinates(double eX, double eY, ref double xCoord, ref double yCoord, int xAxisId = 0);
        void ApplyAutoScale(int _YAxisIndex = 0, bool IsPositive = false);
        void UnzoomAll(AutoScaleInfo info);
        void Refresh(int CurveIndex, bool IsPositive = false);
        void Refresh(AutoScaleInfo info);
        void RefreshDynamically(int CurveIndex, double xAxisShow);
        void RefreshGraphWithoutAxisChange();
        void SuspendGraphUpdate(bool suspend);
        void UpdateGraphFrameRate(double maxRate);
        #endregion

        #region Zoom, pan and selection
        void EnableZoomX();
        void DisableZoomX();
        void EnableZoomXY();
        void EnablePan();
        void EnablePanAndZoom();
        void EnableGraphPointSelection();
        void EnableRolloverModifier(bool enable);
        bool IsCurveSelected();
        void DeleteSelectedCurve();
        void AddSeriesSelectionEvent();
        string GetSelectedCurveName();
        #endregion

        #region Markers and histograms
        void EnableMarker(bool enable);
        /// <summary>
        /// Every bound defaults to NaN, so a caller may pass only the axis or nothing at all.
        /// </summary>
        void AddMarkers(int xAxisID = 0, double minGraphX = double.NaN, double maxGraphX = double.NaN, double minGraphY = double.NaN, double maxGraphY = double.NaN);
        void RemoveMarkers();
        void RemoveMarker();
        void DeleteMarker();
        void ResetMarkersColor(string selectedMarker = null);
        void InitializeGetMarkerMessagesFunc(Func<double[], double[], string[]> getMarkerMessages);
        /// <summary>
        /// The bool result comes alongside the four positions written through ref.
        /// </summary>
        bool GetMarkersLocation(ref double markerX1, ref double markerX2, ref double markerY1, ref double markerY2);
        /// <summary>
        /// Unlike the static GenerateHistogram.getHistogramGrid, this form takes no point lists.
        /// The grid is passed by ref, so an implementation may replace the array.
        /// </summary>
        void getHistogramGrid(ref double[,] grid);
        /// <summary>
        /// This form returns nothing; stdDeviation and histRange are written back through ref.
        /// </summary>
        void UpdateXHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, ref double stdDeviation, ref double histRange, int xAxisId = 0);
        void UpdateYHistogram(double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, int xAxisId = 0);
        #endregion

        #region Surface
        double GetSurfaceHashCode();
        void SetBorderColorAndThickness(Color color, double Borderthickness);
        /// <summary>
        /// Takes System.Drawing colors, unlike the WPF Color used by the other members.
        /// </summary>
        void SetGraphColor(System.Drawing.Color graphBackgroundColor, System.Drawing.Color graphElementsColor);
        void ChangeOverviewVisibility(bool isVisible);
        /// <summary>
        /// ExportType comes from SciChart.Core.
        /// </summary>
        void ExportToFile(string filename, ExportType ExportType);
        #endregion
    }
}
