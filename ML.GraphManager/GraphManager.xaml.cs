using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using SciChart.Charting.Visuals;
using SciChart.Charting.Model.DataSeries;

namespace ML.GraphManager
{
    /// <summary>
    /// Interaction logic for GraphManager.xaml
    /// </summary>
    public partial class GraphManager : System.Windows.Controls.UserControl
    {
        public List<IGraph> graphs = new List<IGraph>();

        #region Selected Graph Variables
        public string selectedGraph = "";
        public string tempGraph = "";
        #endregion

        #region GraphManager functions

        #region Constructor
        // Constructor for class GraphManager 
        public GraphManager()
        {
            InitializeComponent();
        }
        #endregion

        #region AddGraph
        public void AddGraph(string name, string xUnit, string yUnit, string x2Unit, double x2Factor, bool isColorGraded, bool isPeriodic, bool lightTheme, double desiredAspectRatio = double.NaN, bool displayTitle = true)
        {
            // Any graph whose title matches by name is removed first, so adding a name that
            // already exists replaces that graph instead of adding a duplicate. The removal does
            // not redraw, because AdjustGraphsPositions runs right after the new graph is added.
            RemoveGraph(name); // only one graph with a same name can exist
            IGraph g = GraphFactory.GetNewGraph(name, xUnit, yUnit, x2Unit, x2Factor, isColorGraded, isPeriodic, lightTheme, desiredAspectRatio, displayTitle);
            // The position in the list decides the cell: index 0 goes to grid1 (top left), 1 to
            // grid2 (top right), 2 to grid3 (bottom left) and 3 to grid4 (bottom right). Because
            // the new graph is appended, a replaced graph moves to the last cell.
            graphs.Add(g);
            AdjustGraphsPositions();
            // stop auto-scaling if the user is using zoom/pan
            g.StopAutoScalingRequestedByGraph += G_StopAutoScalingRequestedByGraph;

            // add eventHandler for all graphs
            g.GraphMousedown += G_MouseDown;

            // add eventHandler for the changing in mouse move
            g.GraphMouseMove += G_MouseMove;
            g.SeriesSelection += G_SeriesSelection;
            g.OnMarkerDrag += G_OnMarkerDrag;
            g.OnRightMouseClick += G_OnRightMouseClick;
            // The new graph becomes the selected graph even though its border is not highlighted;
            // borders only change on a mouse down.
            selectedGraph = name;
        }
        #endregion


        #region Events

        #region Events Handler

        public event RoutedEventHandler OnMouseRightClicked;
        void G_OnRightMouseClick(object sender)
        {
            if (OnMouseRightClicked != null)
                OnMouseRightClicked(sender, new RoutedEventArgs());
        }


        void G_OnMarkerDrag(double xValue)
        {
            if (OnMarkerDrag != null)
                OnMarkerDrag(xValue);
        }



        void G_StopAutoScalingRequestedByGraph(object sender, EventArgs e)
        {
            OnStopAutoScalingRequestedByGraph(sender, e);
        }

        private void G_MouseDown(object sender, EventArgs e)
        {
            for (int i = 0; i < graphs.Count; i++)
            {
                // A graph is matched to the sender by comparing the hash code of its surface with
                // the sender's hash code, so the sender is expected to be the chart surface and
                // not the IGraph itself.
                if (graphs[i].GetSurfaceHashCode() == sender.GetHashCode())
                {
                    // The selected graph is stored by its title, so every later lookup by
                    // selectedGraph goes through the case- and underscore-insensitive name match.
                    selectedGraph = graphs[i].GraphTitle;
                    // Only the graph that was clicked gets the yellow border; every other graph is
                    // set back to a black border of thickness 0, so at most one graph is
                    // highlighted at a time.
                    graphs[i].SetBorderColorAndThickness(Colors.Yellow, 1.0);
                }
                else
                    graphs[i].SetBorderColorAndThickness(Colors.Black, 0);
            }
            OnGraphMousedown(sender, e);
        }



        #endregion

        #region AdjustGraphsPositions

        /// <summary>
        /// This rebuilds the whole layout from the graph list. All four cells are emptied first so
        /// that a graph never stays in an old cell when the list has shrunk or changed order.
        /// </summary>
        public void AdjustGraphsPositions()
        {
            // clear the graphs from the data grid
            grid1.Children.Clear();
            grid2.Children.Clear();
            grid3.Children.Clear();
            grid4.Children.Clear();

            // Any count other than 1 to 4, including 0 and 5 or more, falls through to default.
            // That case collapses every cell and splitter and adds no graph at all, so a fifth
            // graph hides the whole panel.
            switch (graphs.Count)
            {
                case 1:// this is the only graph
                    grid1.Children.Add((UIElement)graphs[0]);
                    grid1.Visibility = Visibility.Visible;
                    // With one graph, grid1 spans all three rows and gridA spans all three
                    // columns, so the single chart fills the control with no splitters shown.
                    grid1.SetValue(Grid.RowSpanProperty, 3);
                    grid2.Visibility = Visibility.Collapsed;
                    grid2.SetValue(Grid.RowSpanProperty, 1);
                    grid3.Visibility = Visibility.Collapsed;
                    grid3.SetValue(Grid.RowSpanProperty, 1);
                    grid4.Visibility = Visibility.Collapsed;
                    grid4.SetValue(Grid.RowSpanProperty, 1);
                    gridA.Visibility = Visibility.Visible;
                    gridA.SetValue(Grid.ColumnSpanProperty, 3);
                    gridB.Visibility = Visibility.Collapsed;
                    gridB.SetValue(Grid.ColumnSpanProperty, 1);
                    spltVertical.Visibility = System.Windows.Visibility.Collapsed;
                    spltHorizontalA.Visibility = System.Windows.Visibility.Collapsed;
                    spltHorizontalB.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 2:// two graphs
                    grid1.Children.Add((UIElement)graphs[0]);
                    grid2.Children.Add((UIElement)graphs[1]);
                    grid1.Visibility = Visibility.Visible;
                    // With two graphs, each top cell spans its whole column and only the vertical
                    // splitter is shown, giving two charts side by side.
                    grid1.SetValue(Grid.RowSpanProperty, 3);
                    grid2.Visibility = Visibility.Visible;
                    grid2.SetValue(Grid.RowSpanProperty, 3);
                    grid3.Visibility = Visibility.Collapsed;
                    grid3.SetValue(Grid.RowSpanProperty, 1);
                    grid4.Visibility = Visibility.Collapsed;
                    grid4.SetValue(Grid.RowSpanProperty, 1);
                    gridA.Visibility = Visibility.Visible;
                    gridA.SetValue(Grid.ColumnSpanProperty, 1);
                    gridB.Visibility = Visibility.Visible;
                    gridB.SetValue(Grid.ColumnSpanProperty, 1);
                    spltVertical.Visibility = System.Windows.Visibility.Visible;
                    spltHorizontalA.Visibility = System.Windows.Visibility.Collapsed;
                    spltHorizontalB.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 3:// three graphs
                    grid1.Children.Add((UIElement)graphs[0]);
                    grid2.Children.Add((UIElement)graphs[1]);
                    grid3.Children.Add((UIElement)graphs[2]);
                    grid1.Visibility = Visibility.Visible;
                    grid1.SetValue(Grid.RowSpanProperty, 1);
                    grid2.Visibility = Visibility.Visible;
                    // With three graphs, grid2 spans the full right column while the left column
                    // is split into grid1 and grid3, so only the left horizontal splitter is
                    // shown.
                    grid2.SetValue(Grid.RowSpanProperty, 3);
                    grid3.Visibility = Visibility.Visible;
                    grid3.SetValue(Grid.RowSpanProperty, 1);
                    grid4.Visibility = Visibility.Collapsed;
                    grid4.SetValue(Grid.RowSpanProperty, 1);
                    gridA.Visibility = Visibility.Visible;
                    gridA.SetValue(Grid.ColumnSpanProperty, 1);
                    gridB.Visibility = Visibility.Visible;
                    gridB.SetValue(Grid.ColumnSpanProperty, 1);
                    spltVertical.Visibility = System.Windows.Visibility.Visible;
                    spltHorizontalA.Visibility = System.Windows.Visibility.Visible;
                    spltHorizontalB.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 4:// four graphs
                    grid1.Children.Add((UIElement)graphs[0]);
                    grid2.Children.Add((UIElement)graphs[1]);
                    grid3.Children.Add((UIElement)graphs[2]);
                    grid4.Children.Add((UIElement)graphs[3]);
                    grid1.Visibility = Visibility.Visible;
                    grid1.SetValue(Grid.RowSpanProperty, 1);
                    grid2.Visibility = Visibility.Visible;
                    grid2.SetValue(Grid.RowSpanProperty, 1);
                    grid3.Visibility = Visibility.Visible;
                    grid3.SetValue(Grid.RowSpanProperty, 1);
                    grid4.Visibility = Visibility.Visible;
                    grid4.SetValue(Grid.RowSpanProperty, 1);
                    gridA.Visibility = Visibility.Visible;
                    gridA.SetValue(Grid.ColumnSpanProperty, 1);
                    gridB.Visibility = Visibility.Visible;
                    gridB.SetValue(Grid.ColumnSpanProperty, 1);
                    spltVertical.Visibility = System.Windows.Visibility.Visible;
                    spltHorizontalA.Visibility = System.Windows.Visibility.Visible;
                    spltHorizontalB.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    grid1.Visibility = Visibility.Collapsed;
                    // Row spans and column spans are reset to 1 in every case so that a span set
                    // by an earlier layout does not carry over into this one.
                    grid1.SetValue(Grid.RowSpanProperty, 1);
                    grid2.Visibility = Visibility.Collapsed;
                    grid2.SetValue(Grid.RowSpanProperty, 1);
                    grid3.Visibility = Visibility.Collapsed;
                    grid3.SetValue(Grid.RowSpanProperty, 1);
                    grid4.Visibility = Visibility.Collapsed;
                    grid4.SetValue(Grid.RowSpanProperty, 1);
                    gridA.Visibility = Visibility.Collapsed;
                    gridA.SetValue(Grid.ColumnSpanProperty, 1);
                    gridB.Visibility = Visibility.Collapsed;
                    gridB.SetValue(Grid.ColumnSpanProperty, 1);
                    spltVertical.Visibility = System.Windows.Visibility.Collapsed;
                    spltHorizontalA.Visibility = System.Windows.Visibility.Collapsed;
                    spltHorizontalB.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }
        #endregion

        #region OnGridSplitterDrag

        public event EventHandler GridSplitterDrag;

        public void OnGridSplitterDrag(object sender, EventArgs e)
        {
            if (GridSplitterDrag != null)
            {
                // Subscribers always receive null for both the sender and the arguments, whichever
                // splitter was dragged.
                GridSplitterDrag(null, null);
            }
        }

        /// <summary>
        /// All three splitters share this handler, so a subscriber cannot tell which splitter was
        /// moved.
        /// </summary>
        void G_DragCompleted(object sender, EventArgs e)
        {
            OnGridSplitterDrag(null, null);
        }

        #endregion

        #region Get Graphs
        /// <summary>
        /// Returns matching graphs, case- or underscore-insensitive.
        /// </summary>
        private IEnumerable<IGraph> GetGraphsByName(string name)
        {
            // ToList takes a snapshot of the list before filtering. The lazy Where then runs over
            // that copy, so callers such as RemoveGraph can change graphs while the result is
            // being used.
            return graphs
                .ToList()
                .Where(g => g != null && g.GraphTitle.IgnoreCase_Underscores() == name.IgnoreCase_Underscores());
        }
        public bool HasGraph(string name)
        {
            return GetGraphsByName(name).Count() > 0;
        }
        #endregion

        #region RemoveGraph
        public void RemoveGraph(string name, bool redraw = false)
        {
            var matchingGraphs = GetGraphsByName(name).ToList();
            // The matches are collected into a list before anything is removed, so the removal
            // never enumerates the list it is changing.
            matchingGraphs.ForEach(g => graphs.Remove(g));
            if (redraw) AdjustGraphsPositions();
        }
        #endregion

        #region Draw
        public void Draw(string name, string curveName, double[] x, double[] y, InitialGraphType initialGraphType, Color? c=null)
        {
            foreach (var g in GetGraphsByName(name))
                g.Draw(curveName, x, y, initialGraphType, c);
        }
        #endregion

        #region Annotation
        #region AddAnnotation
        public void AddAnnotation(string graphName, string curveName, AnnotationType AnnotationType, Color color, bool fillArea, double[] x, double[] y, int _YAxisIndex = 0)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.AddAnnotation(curveName, AnnotationType, color, fillArea, x, y, _YAxisIndex);
        }

        public void AddColoringAnnotation(string graphName, List<string> curvesName, List<SortedDictionary<double, double>> curvesValue, List<Color> colors)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.AddColoringAnnotation(curvesName, curvesValue, colors);
        }
        #endregion

        #region ShowAnnotation
        /// <summary>
        ///  this function shows the annotation specified with curveName
        /// </summary>
        /// <param name="curveName"> name of the curve </param>
        public void ShowAnnotation(string graphName, string curveName, bool bringToFront = true, bool sendToBack = false)
        {
            if (graphs.Count != 0)
            {
                foreach (var g in GetGraphsByName(graphName))
                    g.ShowAnnotation(curveName, bringToFront, sendToBack);
            }
        }

        public void ShowAnnotationStarting(string graphName, string curveName, bool bringToFront = false, bool sendToBack = false)
        {
            if (graphs.Count != 0)
            {
                foreach (var g in GetGraphsByName(graphName))
                    g.ShowAnnotationStarting(curveName, bringToFront, sendToBack);
            }
        }
        #endregion

        #region HideAnnotation
        /// <summary>
        /// this function hides the annotation specified with curveName
        /// </summary>
        /// <param name="curveName"> name of the curve </param>
        public void HideAnnotation(string graphName, string curveName)
        {
            if (graphs.Count != 0)
            {
                var matchingGraphs = GetGraphsByName(graphName).ToList();
                for (int i = 0; i < matchingGraphs.Count; i++)
                    matchingGraphs[i].HideAnnotation(curveName);
            }
        }

        public void HideAnnotationStarting(string graphName, string curveName)
        {
            var matchingGraphs = GetGraphsByName(graphName).ToList();
            for (int i = 0; i < matchingGraphs.Count; i++)
            {
                matchingGraphs[i].HideAnnotationStarting(curveName);
            }
        }
        #endregion
        #endregion

        #region GetGraphMaxMin
        /// <summary>
        /// this function returns the max and min scale of a graph (for both x and y)
        /// </summary>
        /// <param name="minX"> min x </param>
        /// <param name="maxX"> max x </param>
        /// <param name="minY"> min y </param>
        /// <param name="maxY"> max y </param>
        public void GetGraphMinMaxScale(string graphName, ref double minX, ref double maxX, ref double minY, ref double maxY, int xAxisId = 0)
        {
            // FirstOrDefault returns null when no graph has this name, and the call on the next
            // line then throws a NullReferenceException. The same holds for GetYValueScale,
            // GetMarkersLocation and UpdateHistogram.
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            firstGraph.GetGraphMinMaxScale(ref minX, ref maxX, ref minY, ref maxY, xAxisId);
        }
        #endregion

        #region GetYValueScale
        /// <summary>
        /// Returns the maximum and minimum value that the Y-axis can handle.
        /// </summary>
        public void GetYValueScale(string graphName, ref double minY, ref double maxY)
        {
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            firstGraph.GetYValueScale(ref minY, ref maxY);
        }
        #endregion

        #region ClearGraph
        /// <summary>
        /// this function deletes all the graphs stored in the GraphManager
        /// </summary>
        public void ClearGraphList()
        {
            // The graphs are only removed from the list; the cells keep showing the old charts
            // until AdjustGraphsPositions runs.
            graphs.Clear();
        }

        /// <summary>
        /// it clears the curve stored in the graph specified with graphName
        /// </summary>
        /// <param name="graphName"> the name of the graph </param>
        /// <param name="curveName"> the name of the curve </param>
        public void ClearCurve(string graphName, string curveName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.Clear(curveName);
        }
        #endregion

        #region Update
        /// <summary>
        /// it updates the graphs except the one at certain curveIndex. Specify -1 for curveIndex to update all the graphs.
        /// Set "IsPositive" true to update the positive part of graphs. Set it false to update the negative part.
        /// </summary>
        public void Refresh(int CurveIndex, bool IsPositive)
        {
            if (graphs.Count == 0)
                return;

            for (int i = 0; i < graphs.Count; i++)
                graphs[i].Refresh(CurveIndex, IsPositive);
        }

        public void RefreshDynamically(int CurveIndex, double xAxisShow)
        {
            if (graphs.Count == 0)
                return;

            for (int i = 0; i < graphs.Count; i++)
                graphs[i].RefreshDynamically(CurveIndex, xAxisShow);
        }
        #endregion

        #region RedrawEvent
        public event System.EventHandler StopAutoScalingRequestedByGraph;
        #endregion

        #region RedrawMethods
        public void OnStopAutoScalingRequestedByGraph(object sender, EventArgs e)
        {
            if (StopAutoScalingRequestedByGraph != null)
            {
                StopAutoScalingRequestedByGraph(sender, e);
            }
        }
        #endregion

        #region MouseDown Event
        public event EventHandler GraphMousedown;
        #endregion

        #region MouseDown Methods
        public void OnGraphMousedown(object sender, EventArgs e)
        {
            if (GraphMousedown != null)
            {
                GraphMousedown(sender, e);
            }
        }
        #endregion

        #region MouseMove Event
        public event MouseEventHandler GraphMouseMove;
        #endregion

        #region MouseMove Methods
        public void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (GraphMouseMove != null)
            {
                GraphMouseMove(sender, e);
            }
        }
        #endregion

        #region MarkersDrag Event
        public event EventHandler MarkersDrag;
        #endregion

        #region MarkersDrag Methods

        public void OnMarkersDragging()
        {
            if (MarkersDrag != null)
            {
                MarkersDrag(null, null);
            }
        }

        #endregion

        #region Marker Methods

        #region InitializeGetMarkerMessagesFunc
        public void InitializeGetMarkerMessagesFunc(string graphName, Func<double[], double[], string[]> getMarkerMessages)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.InitializeGetMarkerMessagesFunc(getMarkerMessages);
        }
        #endregion

        #endregion

        #region Pan/Zoom

        public void EnableZoomX()
        {
            foreach (var g in graphs)
                g.EnableZoomX();
        }
        public void EnableZoomXY()
        {
            foreach (var g in graphs)
                g.EnableZoomXY();
        }
        public void EnablePan()
        {
            foreach (var g in graphs)
                g.EnablePan();
        }

        public void EnableMarker(bool enable)
        {
            foreach (var g in graphs)
                g.EnableMarker(enable);
        }

        #endregion

        #region AddMarkers
        public void AddMarkers(string graphName, int xAxisId = 0, double minGraphX = double.NaN, double maxGraphX = double.NaN, double minGraphY = double.NaN, double maxGraphY = double.NaN)
        {
            foreach (var g in GetGraphsByName(graphName))
            {
                g.AddMarkers(xAxisId, minGraphX, maxGraphX, minGraphY, maxGraphY);
                // A handler is added every time markers are added to a graph, so calling
                // AddMarkers more than once on the same graph raises MarkersDrag once for each
                // call.
                g.MarkersDrag += G_MarkersDrag;
            }

        }

        void G_MarkersDrag(object sender, EventArgs e)
        {
            OnMarkersDragging();
        }
        #endregion

        #region RemoveMarkers
        public void RemoveMarkers(string graphName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveMarkers();
        }
        #endregion

        #region DeleteMarker

        public void DeleteMarker()
        {
            foreach (var g in graphs)
                g.DeleteMarker();
        }

        #endregion

        #region SetAxes
        /// <summary>
        /// this function sets axes titles and limits
        /// </summary>
        /// <param name="graphName"> graph name </param>
        /// <param name="x1Max"> x1 limit </param>
        /// <param name="x1Unit"> x1 title </param>
        /// <param name="x2Max"> x2 limit </param>
        /// <param name="x2Unit"> x2 title </param>
        /// <param name="yUnit"> y title</param>
        public void SetAxes(string graphName, double x1Max, string x1Unit, double x2Max, string x2Unit, string yUnit)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetAxes(x1Max, x1Unit, x2Max, x2Unit, yUnit);
        }
        #endregion

        #region SetXAxisScale
        /// <summary>
        /// sets the min. max, and major step of X-axis with given values
        /// </summary>
        public void SetXAxisScale(string graphName, double xMin, double xMax, double majorStep)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetXAxisScale(xMin, xMax, majorStep);
        }
        #endregion

        #region SetYAxesScale
        /// <summary>
        /// sets min and max scales of Y-axes with given values
        /// </summary>
        public void SetYAxesScale(string graphName, double yMin, double yMax)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetYAxesScale(yMin, yMax);
        }
        #endregion

        #region SetAxesSteps
        /// <summary>
        /// Sets the graph steps according to the min and max graph scales
        /// </summary>
        public void SetAxesSteps(string graphName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetAxesSteps();
        }
        #endregion

        #region Histogram

        #region GetHistogramGrid
        // this function returns the histogram grid of the graph, 
        // just to make sure the new histogram grid will have the same length as the previous one
        // associated with this graph if there is any
        public void GetHistogramGrid(string graphName, ref double[,] grid)
        {
            // When several graphs match, each one writes to the same grid reference, so the last
            // match wins.
            foreach (var g in GetGraphsByName(graphName))
                g.getHistogramGrid(ref grid);
        }
        #endregion

        #region GetMarkersLocation
        // this functions gets the the position of the markers
        public bool GetMarkersLocation(string graphName, ref double markerX1, ref double markerX2, ref double markerY1, ref double markerY2)
        {
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            return firstGraph.GetMarkersLocation(ref markerX1, ref markerX2, ref markerY1, ref markerY2);
        }
        #endregion

        #region UpdateHistogram
        // this function updates the histograms of the graph (histograms on x-axis and yaxis )
        // by moving their cursors according to the location given
        public void UpdateHistogram(string graphName, double minX, double maxX, double minY, double maxY, double markerX1, double markerX2, double markerY1, double markerY2, double[,] grid, ref double stdDeviation, ref double histRange, int xAxisId = 0, bool XHistogram = true, bool YHistogram = true)
        {
            // Only the first matching graph gets its histograms updated, unlike most methods here,
            // which act on every match.
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            if (XHistogram)
            {
                // stdDeviation and histRange are written only by the X histogram update. When
                // XHistogram is false they keep the values the caller passed in.
                firstGraph.UpdateXHistogram(minX, maxX, minY, maxY, markerX1, markerX2, markerY1, markerY2, grid, ref stdDeviation, ref histRange, xAxisId);
            }
            if (YHistogram)
                firstGraph.UpdateYHistogram(minX, maxX, minY, maxY, markerX1, markerX2, markerY1, markerY2, grid, xAxisId);
        }
        #endregion

        #endregion

        #region GetNumberOfCurves
        /// <summary>
        ///  this function returns the number of curves in the given graph
        /// </summary>
        public int GetNumberOfCurves(string graphName)
        {
            // The curve counts of all matching graphs are added together.
            int curveCount = 0;
            foreach (var g in GetGraphsByName(graphName))
                curveCount += g.GetNumberOfCurves();
            return curveCount;
        }
        #endregion

        #region RemoveCurveAt
        /// <summary>
        /// this function removes the curve which is placed at \a index
        /// </summary>
        /// <param name="graphName"> graph name </param>
        /// <param name="index"> the position of the curve to be removed</param>
        public void RemoveCurveAt(string graphName, int index)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveCurveAt(index);
        }
        #endregion

        #region NumberOfSeriesStartingWith
        /// <summary>
        /// this function returns the number of series that starts with \a curveName.
        /// </summary>
        /// <param name="graphName"> Name of the graph </param>
        /// <param name="curveName"> Name of the curve </param>
        public int NumberOfSeriesStartingWith(string graphName, string curveName)
        {
            // The loop returns on its first pass, so only the first matching graph is asked. The
            // result is 0 when no graph matches.
            foreach (var g in GetGraphsByName(graphName))
                return g.NumberOfSeriesStartingWith(curveName);
            return 0;
        }
        #endregion

        #region MouseMove

        void G_MouseMove(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < graphs.Count; i++)
                if (graphs[i].GetSurfaceHashCode() == sender.GetHashCode())
                {
                    // tempGraph is set only for a graph that has curves. When the pointer is over
                    // an empty graph, it keeps the last graph that had curves.
                    if (graphs[i].GetNumberOfCurves() != 0)
                        tempGraph = graphs[i].GraphTitle;
                    // The loop stops at the first graph whose surface matches the sender.
                    break;
                }
            
            OnMouseMove(sender, e);
        }


        #region GetMouseCoordinates

        public void GetMouseCoordinates(string graphName, double eX, double eY, ref double xCoord, ref double yCoord, int xAxisId = 0)
        {
            // When several graphs match, the coordinates from the last match are what remain in
            // xCoord and yCoord.
            foreach (var g in GetGraphsByName(graphName))
                g.GetMouseCoordinates(eX, eY, ref xCoord, ref yCoord, xAxisId);
        }

        #endregion

        #endregion
        #region Layering/Selection
        #region Events


        public event EventHandler SeriesSelection;

        #endregion
        #region Event Methods

        public void OnSeriesSelection()
        {
            if (SeriesSelection != null)
            {
                SeriesSelection(null, null);
            }
        }

        void G_SeriesSelection(object sender, EventArgs e)
        {
            OnSeriesSelection();
        }


        #endregion


        #region IsCurveSelected
        /// <summary>
        /// this function returns the value true if a curve is selected in the graph named graphName, otherwise it returns false
        /// </summary>
        /// <param name="graphName"> Graph's Name </param>
        /// <returns>true/false</returns>
        public bool IsCurveSelected(string graphName)
        {
            // The name lookup runs twice here: once for the null check and once for the call.
            if (GetGraphsByName(graphName).FirstOrDefault() != null)
                return GetGraphsByName(graphName).FirstOrDefault().IsCurveSelected();
            else
                return false;
        }
        #endregion

        #region DeleteSelectedCurve
        /// <summary>
        /// this function deletes the selected curve
        /// </summary>
        /// <param name="graphName"> Graph's Name </param>
        public void DeleteSelectedCurve(string graphName)
        {
            if (GetGraphsByName(graphName).FirstOrDefault() != null)
                GetGraphsByName(graphName).FirstOrDefault().DeleteSelectedCurve();
        }
        #endregion

        #region AddSeriesSelectionEvent
        /// <summary>
        /// this function adds series selection event
        /// </summary>
        /// <param name="graphName"> Graph's Name </param>
        public void AddSeriesSelectionEvent(string graphName)
        {
            if (GetGraphsByName(graphName).FirstOrDefault() != null)
                GetGraphsByName(graphName).FirstOrDefault().AddSeriesSelectionEvent();
        }
        #endregion

        #region GetSelectedCurveName
        /// <summary>
        /// this function returns the name of the selected curve
        /// </summary>
        /// <param name="graphName">Graph's Name</param>
        /// <returns>Curve's Name</returns>
        public string GetSelectedCurveName(string graphName)
        {
            if (GetGraphsByName(graphName).FirstOrDefault() != null)
                return GetGraphsByName(graphName).FirstOrDefault().GetSelectedCurveName();
            else
                return null;
        }
        #endregion
        #endregion
        #region HideAndClearAll
        /// <summary>
        /// this function hides and clears all the curves in a graph
        /// </summary>
        /// <param name="graphName"> Graph's Name </param>
        public void HideAndClearAll(string graphName)
        {
            var matchingGraphs = GetGraphsByName(graphName).ToList();
            for (int i = 0; i < matchingGraphs.Count; i++)
                matchingGraphs[i].HideAndClearAll();
        }
        #endregion

        #region GetInitialGraphScale
        public void GetInitialGraphScale(string graphName, ref double xMin, ref double xMax, ref double yMin, ref double yMax)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.GetInitialGraphScale(ref xMin, ref xMax, ref yMin, ref yMax);
        }
        #endregion

        #region SetGraphColor
        /// <summary>
        /// this function sets the graph's color
        /// </summary>
        /// <param name="graphBackgroundColor"> background Color </param>
        /// <param name="graphElementsColor"> other element's color </param>
        public void SetGraphBackgroundColor(System.Drawing.Color graphBackgroundColor, System.Drawing.Color graphElementsColor)
        {
            foreach (var g in graphs)
            {
                // The color is set for every graph, whatever its name.
                g.SetGraphColor(graphBackgroundColor, graphElementsColor);
                // Only an exact match with Color.Black turns the light theme off. Any other
                // background, even a dark one, is treated as light, and that theme decides the
                // foreground color returned by GetForegroundColor.
                if (graphBackgroundColor == System.Drawing.Color.Black)
                    g.LightTheme = false;
                else
                    g.LightTheme = true;
            }
        }
        #endregion

        #region ClearPoints
        /// <summary>
        /// this function deletes all the points of a known curve, 
        /// this may be needed by cell processing algorithms when a curve shrinks( in the case of deletion of points ) 
        /// </summary>
        /// <param name="graphName"> graph name </param>
        /// <param name="curveName"> curve name </param>
        public void ClearPoints(string graphName, string curveName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ClearPoints(curveName);
        }

        #endregion

        #region ClearCurveStartingWith

        /// <summary>
        /// this function deletes a set of curves which start with a certain name
        /// </summary>
        /// <param name="graphName"> the graph name </param>
        /// <param name="curveName"> curve name to delete all the curves which starts with it </param>
        public void ClearCurveStartingWith(string graphName, string curveName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ClearCurveStartingWith(curveName);
        }

        #endregion

        #region GetGraphShift

        public void GetGraphShift(string graphName, double AspectRatio, ref double xShift, ref double yShift)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.GetGraphShift(AspectRatio, ref xShift, ref yShift);
        }
        #endregion

        #region NumberOfSeriesPoints

        /// <summary>
        /// this function returns the number of points of the first curve of a certain curve type
        /// </summary>
        /// <param name="graphName"> the graph name </param>
        /// <param name="curveName"> the curve name to check its points</param>
        public int NumberOfSeriesPoints(string graphName, string curveName)
        {
            foreach (var g in GetGraphsByName(graphName))
                return g.NumberOfSeriesPoints(curveName);
            return 0;
        }

        #endregion

        #region SetDensityOfPoints
        /// <summary>
        /// This function draws the density of points at the right side of the graph
        /// </summary>
        public void SetDensityOfPoints(string graphName, int[,] densityOfPoints, int smoothingWindow)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetDensityOfPoints(densityOfPoints, smoothingWindow);
        }

        public void SetDensityOfPoints(string graphName, PointList DensityGraphPointsOfX, PointList DensityGraphPointsOfY)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetDensityOfPoints(DensityGraphPointsOfX, DensityGraphPointsOfY);
        }

        #endregion

        #region RefreshGraphWithoutAxisChange
        /// <summary>
        /// refreshes the graph without redrawing axes
        /// </summary>
        public void RefreshGraphWithoutAxisChange()
        {
            foreach (var g in graphs)
                g.RefreshGraphWithoutAxisChange();
        }
        #endregion

        #region ApplyAutoScale
        /// <summary>
        /// applies auto scale to the graphs
        /// </summary>
        public void ApplyAutoScale()
        {
            foreach (var g in graphs)
                g.ApplyAutoScale(0, false);
        }
        #endregion

        #region GetNumberOfGraphs
        /// <summary>
        /// this function returns the number of graphs which have been placed on the control panel
        /// </summary>
        public int GetNumberOfGraphs()
        {
            return graphs.Count;
        }
        #endregion

        #region GetGraphNameAt

        public string GetGraphNameAt(int index)
        {
            // A negative index passes this check and then throws when the list is indexed.
            if (GetNumberOfGraphs() > index && graphs[index].GraphTitle != null)
                return graphs[index].GraphTitle;
            return "";
        }

        #endregion

        #region GetForegroundColor
        public Color GetForegroundColor(string graphName)
        {
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            if (firstGraph != null)
            {
                if (firstGraph.LightTheme) return Colors.SlateGray;
                else return Colors.White;
            }
            else return new Color();
        }
        #endregion

        #region DrawingColorToMediaColor

        public Color DrawingColorToMediaColor(System.Drawing.Color color)
        {
            // The alpha channel of the input is dropped, so the result is always fully opaque.
            return Color.FromRgb(color.R, color.G, color.B);
        }
        #endregion
        #region ResetMarkersColor
        public void ResetMarkersColor(string graphName, string selectedMarker = null)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ResetMarkersColor(selectedMarker);
        }
        #endregion
        #region SetScaleToDefault

        public void SetScaleToDefault(string graphName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetScaleToDefault();
        }
        #endregion

        #region ChangeOverviewVisibility

        public void ChangeOverviewVisibility(string graphName, bool IsVisible)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ChangeOverviewVisibility(IsVisible);
        }

        #endregion

        #region SetXAxesScaleLimits

        public void SetXAxesScaleLimits(string graphName, double xMin, double xMax)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetXAxesScaleLimits(xMin, xMax);
        }

        #endregion

        #region ExportToFile

        public void ExportToFile(string graphName, string filename, SciChart.Core.ExportType ExportType = SciChart.Core.ExportType.Png)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ExportToFile(filename, ExportType);
        }

        #endregion

        #region AddYAxis

        /// <summary>
        /// adds a yaxis to the graph specified with graphName.
        /// </summary>
        /// <param name="graphName"> Graph Name</param>
        /// <param name="YAxisName"> Y-Axis Name</param>
        /// <param name="color">  </param>
        public void AddYAxis(string graphName, string YAxisName, Color color)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.AddYAxis(YAxisName, color);
        }

        #endregion

        #region ClearYAxis

        public void ClearYAxis(string graphName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ClearYAxis();
        }

        #endregion

        #region RemoveSelectedCurve

        /// <summary>
        /// this function removes the selected curve
        /// </summary>
        /// <param name="graphName"></param>
        /// <param name="CurveIndex"></param>
        public void RemoveSelectedCurve(string graphName, int CurveIndex)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveSelectedCurve(CurveIndex);
        }

        #endregion

        #region SetYAxesTitle

        public void SetYAxesTitle(string graphName,int index, string name)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetYAxesTitle(index,name);
        }

        #endregion

        #region SetYAxesFormat

        public void SetYAxesFormat(string graphName, int index, string format)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetYAxesFormat(index, format);
        }

        #endregion

        #region SetYAxisType

        public void SetYAxisType(string graphName, int axisID, AxisInfo info)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.SetYAxisType(axisID, info);
        }

        #endregion

        #region RemoveCurve
        /// <summary>
        /// this function removes the curves from the screen which are specified with name and axisName
        /// </summary>
        /// <param name="graphName"> Graph Name</param>
        /// <param name="axisName"> Y-Axis Name</param>
        /// <param name="curveName"> its name is the kind of tag for it </param>
        public void RemoveCurve(string graphName, string axisName, string curveName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveCurve(axisName, curveName);
        }
        #endregion

        #region RemoveCurvesEndingwith

        /// <summary>
        /// this function removes the curves from the screen with the desired suffix
        /// </summary>
        public void RemoveCurvesEndingwith(string graphName, string name)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveCurvesEndingwith(name);
        }

        #endregion

        #region AddSeries

        public void AddSeries(string graphName, string curveName, double[] x, double[] y, bool Append, CurveStyle style)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.AddSeries(curveName, x, y, Append, style);
        }
        #endregion

        #region EnablePanAndZoom

        public void EnablePanAndZoom()
        {
            foreach (var g in graphs)
                g.EnablePanAndZoom();
        }
        #endregion

        #region ShowCurvesEndingwith
        /// <summary>
        /// this function shows the curves which end with a certain name
        /// </summary>
        /// <param name="graphName"> Graph Name</param>
        /// <param name="curveName"> its name is the kind of tag for it </param>
        /// ///<param name="status"> show or hide</param>
        public void ShowCurvesEndingwith(string graphName, string curveName, bool status)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ShowCurvesEndingwith(curveName, status);
        }
        #endregion

        #region ClearGraph

        public void ClearGraph(string graphName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.ClearGraph();
        }

        #endregion

        #region Unzoom
        // this function performs the unzoom for all the graphs in the list
        public void UnzoomAll(AutoScaleInfo info)
        {
            foreach(var g in graphs)
                g.UnzoomAll(info);
        }
        #endregion
        #region RemoveYAxis

        /// <summary>
        /// this function removes the y-axis with specific name
        /// </summary>
        public void RemoveYAxis(string graphName, string axisName)
        {
            foreach (var g in GetGraphsByName(graphName))
                g.RemoveYAxis(axisName);
        }

        #endregion

        #region AddYAxis
        /// <summary>
        /// this function adds a y-axis to this graph while returning the index of the added y-axis
        /// </summary>
        /// <returns></returns>
        public int AddYAxis(string graphName, AxisInfo info)
        {
            // -1 is returned when no graph has this name; otherwise the index comes from the first
            // matching graph.
            int index = -1;
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            if (firstGraph != null)
            {
                index = firstGraph.AddYAxis(info);
            }
            return index;
        }
        #endregion

        #region SetXAxisTitle
        public void SetXAxisTitle(string graphName, string title, string format)
        {
            IGraph firstGraph = GetGraphsByName(graphName).FirstOrDefault();
            if (firstGraph != null)
            {
                firstGraph.SetXAxisTitle(title, format);
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// it updates the graphs
        /// </summary>
        public void Refresh(AutoScaleInfo info)
        {
            if (graphs.Count == 0)
                return;

            for (int i = 0; i < graphs.Count; i++)
                graphs[i].Refresh(info);
        }
        #endregion


        #region EnableGraphPointSelection
        /// <summary>
        /// enable selection of graph points by mouse drag y
        /// </summary>
        public void EnableGraphPointSelection()
        {
            foreach (IGraph g in graphs)
            {
                g.EnableGraphPointSelection();
            }
        }
        #endregion

        #region MarkerDrag Event
        public event MarkerDragEventHandler OnMarkerDrag;
        #endregion

        #region RolloverModifierMethod
        /// <summary>
        /// enable or disable rollover of graph points 
        /// </summary>
        public void EnableRolloverModifier(bool enable)
        {
            foreach (IGraph g in graphs)
            {
                g.EnableRolloverModifier(enable);
            }
        }
        #endregion

        #region RemoveMarker
        /// <summary>
        /// remove all markers from all graphs
        /// </summary>
        public void RemoveMarker()
        {
            foreach (IGraph g in graphs)
                g.RemoveMarker();
        }
        #endregion

        #region SuspendGraphUpdate
        public void SuspendGraphUpdate(bool suspend)
        {
            foreach (IGraph g in graphs)
                g.SuspendGraphUpdate(suspend);
        }
        #endregion

        #region UpdateGraphFrameRate

        public void UpdateGraphFrameRate(double maxRate)
        {
            foreach (IGraph g in graphs)
                g.UpdateGraphFrameRate(maxRate);
        }

        #endregion

        #endregion

        #endregion
    }
}
