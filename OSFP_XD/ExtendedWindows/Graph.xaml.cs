/*
 * A window that plots a list of log entries against each entry's second value. It shows either the
 * chosen temperature and shell temperature channels or a single power curve taken from MPD.
 * Callers set GraphLog, call InitGraph with a duration to fix the x axis, and call
 * LogEntryReceived when entries change, which queues a redraw on the UI thread. Check boxes and
 * the temperature/power choice also call redrawGraph, which removes the curves of the other mode,
 * adds series for the chosen ones and sets the y scale to the data range widened by 5. Closing
 * only hides the window unless allowClose is set.
 */
using Fenlato.OSFPXD.DotNet;
using ML.GraphManager;
using OSFP_XD.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OSFP_XD.ExtendedWindows
{

    /// <summary>
    /// Interaction logic for Graph.xaml
    /// </summary>
    public partial class Graph : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Entries to plot. When it is null or empty, redrawGraph leaves the existing curves in
        /// place.
        /// </summary>
        private List<LogEntry> _graphLog;

        private bool _ExistData = false;
        public bool ExistData
        {
            get
            {
                return _ExistData;
            }
            set
            {
                _ExistData = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ExistData"));
            }
        }

        private double tmin = 0;
        private double tmax = 0;
        private double ymin = -1;
        private double ymax = 50;
        /// <summary>
        /// Running extremes that only widen across redraws, because each is replaced only by a
        /// value further out. They start at 0, so 0 stays inside the range: temperatures of 20 to
        /// 30 give miny 0 (15 is not below 0) and maxy 35.
        /// </summary>
        private double miny = 0;
        private double maxy = 0;
        private double maxx = 0;
        private double minx = 0;
        private string graphName = "";
        private CurveStyle powerStyle = new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Blue, Fill = true, Opacity = 255, pointMarker = PointShape.Disc
};
        /// <summary>
        /// Index i styles temperature channel i, so this array needs four entries, one for each
        /// index the redraw loop uses.
        /// </summary>
        private CurveStyle[] tempStyles = { new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Yellow, Fill = true, Opacity = 255, pointMarker = PointShape.Disc},
                                            new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Blue, Fill = true, Opacity = 255, pointMarker = PointShape.Disc},
                                            new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Red, Fill = true, Opacity = 255, pointMarker = PointShape.Disc},
                                            new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Black, Fill = true, Opacity = 255, pointMarker = PointShape.Disc} };
        /// <summary>
        /// Index i styles shell temperature channel i, for the three channels the redraw loop uses.
        /// </summary>
        private CurveStyle[] shellTempStyles = { new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Maroon, Fill = true, Opacity = 255, pointMarker = PointShape.Disc},
                                            new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.YellowGreen, Fill = true, Opacity = 255, pointMarker = PointShape.Disc},
                                            new CurveStyle { annotationType = AnnotationType.Box, IsSorted = true, color = Colors.Green, Fill = true, Opacity = 255, pointMarker = PointShape.Disc} };

        /// <summary>
        /// While false, Window_Closing cancels the close and hides the window, so the same instance
        /// can be shown again. Set it to true before closing for real.
        /// </summary>
        public bool allowClose = false;

        public Graph()
        {
            InitializeComponent();
            // The window is its own binding source, so the XAML can bind to ExistData,
            // TempChecked, TvtSelected and the other properties here.
            this.DataContext = this;
        }

        private CurveStyle tvtStyle = new CurveStyle { annotationType = AnnotationType.Vertical, IsSorted = true, color = Colors.Blue, Fill = true, Opacity = 255, pointMarker = PointShape.Disc };
        private CurveStyle pvtStyle = new CurveStyle { annotationType = AnnotationType.Vertical, IsSorted = true, color = Colors.Green, Fill = true, Opacity = 255, pointMarker = PointShape.Disc };
        /// <summary>
        /// Adds the graph only if none exists, so repeated calls reuse it. The x axis spans 0 to
        /// duration + 1 with a step of duration / 10.0. For example, 25 gives 0 to 26 with a step
        /// of 2.5.
        /// </summary>
        public void InitGraph(int duration)
        {
            if(graph.graphs.Count == 0)
            {
                graph.AddGraph("graph", "s", "C", "", 0, false, true, true,Double.NaN, true);
            }

            graph.graphs[0].SetAxes(duration, "s", 0, "", "°C");
            graph.graphs[0].SetXAxisScale(0, duration + 1, duration / 10.0);
            graph.EnableZoomXY();
        }

        /// <summary>
        /// Setting this neither notifies nor redraws. Call LogEntryReceived afterwards to show the
        /// new data.
        /// </summary>
        public List<LogEntry> GraphLog
        {
            get { return _graphLog; }
            set
            {
                _graphLog = value;
            }
        }
        /// <summary>
        /// redrawGraph reads element i to decide whether temperature channel i is plotted. Changing
        /// an element in place raises no PropertyChanged. Only assigning a new array does.
        /// </summary>
        private bool[] _tempChecked = new bool[4];
        public bool[] TempChecked
        {
            get => _tempChecked; set
            {
                _tempChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TempChecked"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool[] _shellTempChecked = new bool[3];
        public bool[] ShellTempChecked
        {
            get => _shellTempChecked; set
            {
                _shellTempChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ShellTempChecked"));
            }
        }
        /// <summary>
        /// When this turns false, the two check-box arrays are also announced, so bound views
        /// re-read them.
        /// </summary>
        private bool _tvtSelected = true;
        public bool TvtSelected
        {
            get => _tvtSelected;
            set
            {
                _tvtSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TvtSelected"));
                if (!value)
                {
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ShellTempChecked"));
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("TempChecked"));
                }
            }
        }

        /// <summary>
        /// Only raises PropertyChanged. redrawGraph chooses its mode from _tvtSelected alone.
        /// </summary>
        private bool _pvtSelected = false;
        public bool PvtSelected
        {
            get => _pvtSelected;
            set
            {
                _pvtSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("PvtSelected"));
            }
        }

        /// <summary>
        /// The redraw is queued on this window's Dispatcher, so the graph is only touched on its
        /// own thread whatever thread calls this. The call returns without waiting for the redraw.
        /// </summary>
        public void LogEntryReceived()
        {
            this.Dispatcher.InvokeAsync(() =>
            {

                redrawGraph();
            });
        }
        /// <summary>
        /// Set to false at the start of each redraw and to true only after curves have been drawn.
        /// It stays false when there is no data.
        /// </summary>
        private bool _IsGraphDisable = false;
        public bool IsGraphDisable
        {
            get
            {
                return _IsGraphDisable;
            }
            set
            {
                _IsGraphDisable = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsGraphDisable"));
            }
        }

        /// <summary>
        /// Rebuilds the curves from _graphLog. In temperature mode, each checked channel becomes a
        /// series. Otherwise the temperature curves are removed and one power series is added. Then
        /// the y scale is set from the combined minimum and maximum.
        /// </summary>
        private void redrawGraph()
        {
            IsGraphDisable = false;
            if (_graphLog == null || _graphLog.Count == 0)
            {
            }
            else
            {
                // Every series shares these x values, so each y array is built from the same
                // entries in the same order.
                double[] x = _graphLog.Select(gl => gl.second).ToArray();
                // These start at the extremes so the first series replaces them. If no channel is
                // checked, they stay unchanged, and the scale call receives a lower bound above
                // its upper bound.
                double min = Double.MaxValue;
                double max = Double.MinValue;
                if (_tvtSelected)
                {
                    // Removes the power curve so the two modes never show together.
                    graph.graphs[0].RemoveCurve("", "Power");
                    for (int i = 0; i < 4; i++)
                    {
                        if (TempChecked[i])
                        {
                            string curveName = string.Format("temp{0}Graph", i + 1);
                            // ToArray runs the query now, while i still holds this iteration's
                            // value.
                            double[] yValues = _graphLog.Select(gl => gl.frame.temperature[i]).ToArray();

                            // Only the four temperature channels widen miny and maxy. The shell
                            // temperatures below do not.
                            maxy = maxy < (yValues.Max() + 5) ? yValues.Max() + 5 : maxy;
                            miny = miny > (yValues.Min() - 5) ? yValues.Min() - 5 : miny;

                            graph.graphs[0].AddSeries(curveName, x, yValues, false, tempStyles[i]);

                            double validmin = yValues.Min();
                            min = validmin < min ? validmin : min;
                            double validmax = yValues.Max();
                            max = validmax > max ? validmax : max;

                        }
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        if (ShellTempChecked[i])
                        {
                            string curveName = string.Format("shellTemp{0}Graph", i + 1);
                            double[] yValues = _graphLog.Select(gl => gl.frame.shellTemperature[i]).ToArray();

                            graph.graphs[0].AddSeries(curveName, x, yValues, false, shellTempStyles[i]);

                            double validmin = yValues.Min();
                            min = validmin < min ? validmin : min;
                            double validmax = yValues.Max();
                            max = validmax > max ? validmax : max;
                        }
                    }
                    graph.graphs[0].SetYAxesTitle(0, "°C");
                }
                else
                {
                    string curveName = "";
                    double[] yValues;
                    // These names match the format strings used when the curves were added, so
                    // each temperature curve is found and removed.
                    for (int i = 0; i < 4; i++)
                    {
                        curveName = string.Format("temp{0}Graph", i + 1);
                        graph.graphs[0].RemoveCurve("", curveName);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        curveName = string.Format("shellTemp{0}Graph", i + 1);
                        graph.graphs[0].RemoveCurve("", curveName);
                    }
                    curveName = "Power";
                    yValues = _graphLog.Select(gl => gl.frame.MPD).ToArray();
                    graph.graphs[0].AddSeries(curveName, x, yValues, false, powerStyle);
                    min = yValues.Min();
                    max = yValues.Max();
                    graph.graphs[0].SetYAxesTitle(0, "W");
                }
                try
                {
                    // Pads the data range by 5 on each side. For example, values from 22 to 38
                    // give a scale of 17 to 43. Any exception is written to the console, and
                    // drawing continues.
                    graph.graphs[0].SetYAxesScale(min - 5, max + 5);
                }catch(Exception e)
                {
                    Console.WriteLine(e);
                }
                graph.graphs[0].ApplyAutoScale(0,false);
                // Widens the running x range by 3 beyond the data.
                minx = minx > x.Min() - 3 ? x.Min() - 3 : minx;
                maxx = maxx < x.Max() + 3 ? x.Max() + 3 : maxx;

                graphName = graph.GetGraphNameAt(0);
                IsGraphDisable = true;
            }
        }

        /// <summary>
        /// If InitGraph has not yet created the graph, this creates it with a zero-length axis. The
        /// graph stays disabled until a curve is checked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (graph.graphs.Count == 0)
            {
                graph.AddGraph("graph", "Seconds", "°C", "", 1, false, false, true, 1, false);
                graph.graphs[0].SetAxes(0, "s", 0, "", "°C");
            }
            graph.IsEnabled = false;
        }

        

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (allowClose) return;
            Hide();
            // Cancelling after Hide keeps the window object alive instead of disposing it.
            e.Cancel = true;
        }

        private void Tvt_Checked(object sender, RoutedEventArgs e)
        {

            redrawGraph();
        }

        private void Temp_Checked(object sender, RoutedEventArgs e)
        {
            redrawGraph();
            // Runs after the redraw. ExistData and the graph's enabled state follow whether any of
            // the seven check boxes is checked.
            if (temp1Graph.IsChecked == true || temp2Graph.IsChecked == true || temp3Graph.IsChecked == true || temp4Graph.IsChecked == true
                || shellTemp1Graph.IsChecked == true || shellTemp2Graph.IsChecked == true || shellTemp3Graph.IsChecked == true
                )
            {
                ExistData = true;
                graph.IsEnabled = true;
            }
            else
            {
                ExistData = false;
                graph.IsEnabled = false;
            }
        }

        private void Temp_Unchecked(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            // The check box's Name is used as the curve name, so the check boxes must be named
            // temp1Graph to temp4Graph and shellTemp1Graph to shellTemp3Graph to match the series
            // names.
            graph.graphs[0].RemoveCurve("", chk.Name);
            redrawGraph();
            if (temp1Graph.IsChecked == true || temp2Graph.IsChecked == true || temp3Graph.IsChecked == true || temp4Graph.IsChecked == true
                || shellTemp1Graph.IsChecked == true || shellTemp2Graph.IsChecked == true || shellTemp3Graph.IsChecked == true
                )
            {
                ExistData = true;
                graph.IsEnabled = true;
            }
            else
            {
                graph.IsEnabled = false;
                ExistData = false;
            }
        }

        private void Pvt_Checked(object sender, RoutedEventArgs e)
        {
            redrawGraph();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Rescales every axis to fit the curves currently shown.
            graph.ApplyAutoScale();
        }
    }
}
