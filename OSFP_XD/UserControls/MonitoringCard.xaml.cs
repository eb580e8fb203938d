/*
 * Drives one module's monitoring card: it checks the logging interval and duration, raises start,
 * stop and export events for its host, and plots incoming log entries on an embedded chart. A
 * start runs StartLogging and then InitLogging, which clear the entry list, set the chart's axes,
 * lock the inputs and start a one-second timer that advances ElapsedTime; StopLogging undoes this.
 * LogEntryReceived appends each entry on the UI thread, and redrawGraph then draws either the
 * checked temperature curves or one power curve. The entry list is also handed to a pop-up Graph
 * window, which a click on the chart fills with this card's selections and shows.
 */
using Fenlato.OSFPXD.DotNet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Timers;
using System.ComponentModel;
using ML.GraphManager;
using System.Windows.Input;
using OSFP_XD.ExtendedWindows;
using OSFP_XD.Classes;
using SciChart.Charting.Visuals;

namespace OSFP_XD.UserControls
{
    public partial class MonitoringCard : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by StartLogging with this card's Index, interval and duration, before the card
        /// resets its own state.
        /// </summary>
        public event StartLoggingHandler OnStartLogging;
        /// <summary>
        /// Raised by the export button with this card's Index; the card itself writes no file.
        /// </summary>
        public event ExportLogHandler OnExportLog;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised only when the user stops logging with the button, just before StopLogging runs;
        /// calling StopLogging directly does not raise it.
        /// </summary>
        public event EventHandler OnStopLogging;

        /// <summary>
        /// Ticks once per second while logging, so ElapsedTime counts seconds; System.Timers.Timer
        /// raises Elapsed on a pool thread, not on the UI thread.
        /// </summary>
        private Timer _timer = new Timer();

        DeviceDataFrame _dataFrame = null;
        LogSettings _logSettings = new LogSettings();
        MonitoringParams _monParams = new MonitoringParams();
        LogEntry[] _log = null;
        /// <summary>
        /// Entries of the current run in arrival order; cleared by InitLogging, appended only on
        /// the UI thread, and handed to graphWindow in the constructor.
        /// </summary>
        List<LogEntry> _graphLog = new List<LogEntry>();

        /// <summary>
        /// Pop-up graph shown on a chart click; closed and released by MonitoringCard_Closing.
        /// </summary>
        Graph graphWindow = new Graph();

        int _index = 0;
        /// <summary>
        /// Style for the single power curve drawn in power mode.
        /// </summary>
        CurveStyle powerStyle = new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Blue, Fill = true, Opacity = 255, pointMarker = PointShape.Plus };
        /// <summary>
        /// One style per temperature sensor, indexed like TempChecked and frame.temperature.
        /// </summary>
        CurveStyle[] tempStyles = new CurveStyle[]
        {
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Yellow, Fill = true, Opacity = 255, pointMarker = PointShape.Plus },
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Blue, Fill = true, Opacity = 255, pointMarker = PointShape.Plus },
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Red, Fill = true, Opacity = 255, pointMarker = PointShape.Plus },
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Black, Fill = true, Opacity = 255, pointMarker = PointShape.Plus }
        };
        /// <summary>
        /// One style per shell sensor, indexed like ShellTempChecked and frame.shellTemperature.
        /// </summary>
        CurveStyle[] shellTempStyles = new CurveStyle[]
        {
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Maroon, Fill = true, Opacity = 255, pointMarker = PointShape.Plus },
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.YellowGreen, Fill = true, Opacity = 255, pointMarker = PointShape.Plus },
            new CurveStyle() { annotationType = AnnotationType.None, IsSorted = true, color = Colors.Green, Fill = true, Opacity = 255, pointMarker = PointShape.Plus }
        };

        Visibility _graphVisibility = Visibility.Hidden;

        /// <summary>
        /// Show flags for the four temperature curves; read by redrawGraph and copied to
        /// graphWindow on a chart click.
        /// </summary>
        bool[] _tempChecked = new bool[4];
        bool[] _shellTempChecked = new bool[3];

        long _elapsedTime = 0;
        Visibility _elapsedVisibility = Visibility.Hidden;

        /// <summary>
        /// Selects temperature curves; redrawGraph tests this before _pvtSelected, so if both are
        /// true the temperature curves are drawn.
        /// </summary>
        bool _tvtSelected = true;
        bool _pvtSelected = false;

        bool _isLogging = false;

        bool _IsGraphDisable = false;

        public MonitoringCard()
        {
            InitializeComponent();
            DataContext = this;
            _timer.Enabled = false;
            _timer.Elapsed += _timer_Elapsed;
            _timer.Interval = 1000;
            graphWindow.GraphLog = _graphLog;
            graphWindow.Owner = Window.GetWindow(this);
        }

        /// <summary>
        /// Hooked to the host window's Closing in UserControl_Loaded. allowClose is set before
        /// Close, and graphWindow is set to null so a repeated call does nothing; any exception is
        /// swallowed so it does not escape into the host window's Closing.
        /// </summary>
        private void MonitoringCard_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (graphWindow != null)
                {
                    graphWindow.allowClose = true;
                    graphWindow.Close();
                    graphWindow = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on the timer's pool thread; each tick adds one second and raises the
            // ElapsedTime notice from that thread.
            ElapsedTime++;
        }
        
        public Visibility GraphVisibility
        {
            get { return _graphVisibility; }
            set
            {
                _graphVisibility = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("GraphVisibility"));
            }
        }

        public LogSettings LogSettings
        {
            get { return _logSettings; }
            set
            {
                _logSettings = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("LogSettings"));
            }
        }

        public bool[] TempChecked
        {
            get { return _tempChecked; }
            set
            {
                _tempChecked = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TempChecked"));
            }
        }

        public bool[] ShellTempChecked
        {
            get { return _shellTempChecked; }
            set
            {
                _shellTempChecked = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ShellTempChecked"));
            }
        }

        public LogEntry[] Log
        {
            get { return _log; }
            set
            {
                _log = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Log"));
            }
        }

        public List<LogEntry> GraphLog
        {
            get { return _graphLog; }
        }
        /// <summary>
        /// Can be called off the UI thread. The entry is added, and the redraw and notifications
        /// made, on the UI thread, so the list is only ever touched there. A null entry adds
        /// nothing but still triggers a redraw.
        /// </summary>
        public void LogEntryReceived(LogEntry entry)
        {
            this.Dispatcher.InvokeAsync(() =>
            {
                if (entry != null)
                {
                    _graphLog.Add(entry);
                }
                redrawGraph();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("GraphLog"));
                graphWindow.LogEntryReceived();
            });
        }

        public MonitoringParams MonitoringParams
        {
            get { return _monParams; }
            set
            {
                _monParams = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("MonitoringParams"));
            }
        }

        public DeviceDataFrame DataFrame
        {
            get { return _dataFrame; }
            set
            {
                _dataFrame = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataFrame"));
            }
        }
        /// <summary>
        /// Seconds since InitLogging reset it to 0, advanced only by _timer.
        /// </summary>
        public long ElapsedTime
        {
            get { return _elapsedTime; }
            set
            {
                _elapsedTime = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ElapsedTime"));
            }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public Visibility ElapsedVisibility
        {
            get { return _elapsedVisibility; }
            set
            {
                _elapsedVisibility = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ElapsedVisibility"));
            }
        }

        public bool TvtSelected
        {
            get { return _tvtSelected; }
            set
            {
                _tvtSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TvtSelected"));
                // Turning temperature mode off re-raises both check-array notices so anything
                // bound to them reads them again.
                if (!value)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ShellTempChecked"));
                        PropertyChanged(this, new PropertyChangedEventArgs("TempChecked"));
                    }
                        
                }
            }
        }

        /// <summary>
        /// Every set also sets the graph window's Y axis title: W for power, °C for temperature.
        /// </summary>
        public bool PvtSelected
        {
            get
            {
                return _pvtSelected;
            }
            set
            {
                graphWindow.graph.graphs[0].SetYAxesTitle(0, value ? "W" : "°C");
                _pvtSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("PvtSelected"));
            }
        }

        public bool IsLogging
        {
            get { return _isLogging; }
            set
            {
                _isLogging = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsLogging"));
            }
        }

        /// <summary>
        /// Has no setter, and IsLogging's setter does not announce it, so InitLogging, StopLogging,
        /// Enable and Disable raise its notice by hand.
        /// </summary>
        public Visibility DisabledVisibility
        {
            get
            {
                return IsLogging ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Yields "Axis0" for Index 0 and "Axis3" for Index 3.
        /// </summary>
        public string AxisGroupName
        {
            get { return string.Format("Axis{0}", Index); }
        }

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

        private void startLogging_Click(object sender, RoutedEventArgs e)
        {
            if (!IsLogging)
            {
                // Requires interval >= 1, duration >= 1 and interval <= duration. Values are
                // truncated to int, so an interval of 2.7 starts logging with 2.
                if (interval.Value < 1)
                    MessageBox.Show("Invalid logging interval. Please review your input and try again.", "Input Error",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                else if (totalDuration.Value < 1)
                    MessageBox.Show("Invalid logging duration. Please review your input and try again.", "Input Error",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                else if (interval.Value > totalDuration.Value)
                    MessageBox.Show("Interval cannot be bigger than duration. Please review your input and try again",
                                        "Input Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                else
                    StartLogging((int)interval.Value, (int)totalDuration.Value);
            }
            else
            {
                // The host is told first; the card then resets its own controls.
                if (OnStopLogging != null)
                    OnStopLogging(this, new EventArgs());

                StopLogging();
            }
        }

        /// <summary>
        /// The host's handler runs before InitLogging, so during that handler the card still shows
        /// its previous run.
        /// </summary>
        public void StartLogging(int interval, int duration)
        {
            if (OnStartLogging != null)
                OnStartLogging(this, new StartLoggingEventArgs(Index, interval, duration));

            InitLogging(interval, duration);
        }

        /// <summary>
        /// Resets the card for a new run: clears the entries, zeroes ElapsedTime, writes interval
        /// and duration back into the inputs and locks them. With withTimer false the timer stays
        /// off, so ElapsedTime stays at 0.
        /// </summary>
        public void InitLogging(int interval, int duration, bool withTimer = true)
        {
            _graphLog.Clear();

            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("GraphLog"));

            ElapsedTime = 0;
            this.interval.Value = interval;
            totalDuration.Value = duration;

            graph.graphs[0].SetAxes(duration, "s", 0, "", "°C");
            // The range ends one past duration and the step is a tenth of it: duration 60 gives 0
            // to 61 with step 6. The 10d keeps the division in floating point, so duration 15
            // gives a step of 1.5, not 1.
            graph.graphs[0].SetXAxisScale(0, duration+1, duration / 10d);

            exportLog.IsEnabled = false; //export log is enabled when logging is stopped
            GraphVisibility = Visibility.Visible;

            graphWindow.InitGraph(duration);
            ElapsedVisibility = Visibility.Visible;

            // Written through the field, so only DisabledVisibility's notice is raised below, not
            // IsLogging's.
            _isLogging = true;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DisabledVisibility"));

            exportLog.IsEnabled = false;
            this.interval.IsEnabled = false;
            totalDuration.IsEnabled = false;
            startLogging.Content = "Stop Logging";

            if(withTimer)
                _timer.Enabled = true;

        }

        /// <summary>
        /// Uses Dispatcher.Invoke, so it can be called from any thread and returns only after the
        /// UI has been reset; export is enabled only if at least one entry arrived.
        /// </summary>
        public void StopLogging()
        {
            Dispatcher.Invoke(()=> {
                _timer.Enabled = false;
                ElapsedVisibility = Visibility.Hidden;
                IsLogging = false;
                exportLog.IsEnabled = _graphLog.Count > 0;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DisabledVisibility"));

                interval.IsEnabled = true;
                totalDuration.IsEnabled = true;
                startLogging.Content = "Start Logging";
            });
            
        }

        private void exportLog_Click(object sender, RoutedEventArgs e)
        {
            if (OnExportLog != null)
                OnExportLog(this, new ExportLogEventArgs(Index));
        }

        /// <summary>
        /// DisabledVisibility depends on IsLogging alone, but its notice is raised anyway so
        /// bindings read it again after IsEnabled changes.
        /// </summary>
        public void Enable()
        {
            IsEnabled = true;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        public void Disable()
        {
            IsEnabled = false;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        /// <summary>
        /// The chart gets its graph only if it has none yet, so loading again does not add a second
        /// one; the Closing handler, however, is added on each load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Closing += MonitoringCard_Closing;
            if(graph.graphs.Count==0)
            {
                graph.AddGraph("graph", "Seconds", "°C", "", 1, false, false, true, 1, false);
                graph.graphs[0].SetAxes(0, "s", 0, "", "°C");
                graph.graphs[0].DisableZoomX();
            }    
            // Hides every SciChartOverview part inside the chart.
            var children = graph.FindChildren<SciChartOverview>(); //UIExtensions.FindChildren
            foreach (SciChartOverview child in children) child.Visibility = Visibility.Hidden;
            // Raises TvtSelected's notice so the view starts in temperature mode.
            TvtSelected = true;
        }

        /// <summary>
        /// Copies this card's title and selections into graphWindow, clears its chart and shows it;
        /// Index 0 gives the title "Module 1". The check arrays are copied into new arrays, so
        /// changes made in the window do not write back into this card's arrays.
        /// </summary>
        private void Graph_MouseUp(object sender, MouseButtonEventArgs e)
        {
            graphWindow.graph.graphs[0].GraphTitle = string.Format("Module {0}", Index + 1);
            graphWindow.TvtSelected = TvtSelected;
            graphWindow.PvtSelected = PvtSelected;
            bool[] tempChecked = new bool[4];
            for (int i = 0; i < 4; i++)
                tempChecked[i] = TempChecked[i];
            graphWindow.TempChecked = tempChecked;
            bool[] shellTempChecked = { ShellTempChecked[0], ShellTempChecked[1], ShellTempChecked[2] };
            graphWindow.ShellTempChecked = shellTempChecked;
            graphWindow.graph.graphs[0].ClearGraph();
            graphWindow.Show();
        }

        /// <summary>
        /// Rebuilds the embedded chart from the whole of _graphLog, not just the newest entry; with
        /// no entries it leaves the chart untouched. Called after each entry and on check-box or
        /// mode changes.
        /// </summary>
        private void redrawGraph()
        {
            if (_graphLog.Count == 0)
                return;
            double[] xValues = _graphLog.Select(gl => gl.second).ToArray();
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            // Temperature mode: removes the power curve, adds one series per checked sensor and
            // tracks the lowest and highest value across all of them.
            if (_tvtSelected)
            {
                graph.graphs[0].RemoveCurve("", "Power");
                for (int i = 0; i < 4; i++)
                {
                    if (TempChecked[i])
                    {
                        string curveName = string.Format("temp{0}Graph", i + 1);
                        // ToArray evaluates the query at once, while i still holds this sensor's
                        // index.
                        double[] yValues = _graphLog.Select(gl => gl.frame.temperature[i]).ToArray();
                        graph.graphs[0].AddSeries(curveName, xValues, yValues, false, tempStyles[i]);

                        double yMin = yValues.Min();
                        minY = yMin < minY ? yMin : minY;

                        double yMax = yValues.Max();
                        maxY = yMax > maxY ? yMax : maxY;
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if(ShellTempChecked[i])
                    {
                        string curveName = string.Format("shellTemp{0}Graph", i + 1);
                        double[] yValues = _graphLog.Select(gl => gl.frame.shellTemperature[i]).ToArray();
                        graph.graphs[0].AddSeries(curveName, xValues, yValues, false, shellTempStyles[i]);

                        double yMin = yValues.Min();
                        minY = yMin < minY ? yMin : minY;

                        double yMax = yValues.Max();
                        maxY = yMax > maxY ? yMax : maxY;
                    }
                }
                // Pads the range by 5 on each side: values from 20 to 30 give an axis from 15 to
                // 35. With no box checked, minY and maxY keep their start values; if SetYAxesScale
                // throws, auto scaling is applied instead.
                try { graph.graphs[0].SetYAxesScale(minY - 5, maxY + 5); }
                catch (Exception ex) { graph.graphs[0].ApplyAutoScale(0,false); Console.WriteLine(ex.Message); }
                graph.graphs[0].SetYAxesTitle(0, "°C");
            }
            else if (_pvtSelected)
            {
                // Power mode: removes all seven temperature curves, then plots frame.MPD with its
                // range padded by 1 W on each side.
                string curveName = "";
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
                double[] yValues = _graphLog.Select(gl => gl.frame.MPD).ToArray();
                graph.graphs[0].AddSeries(curveName, xValues, yValues, false, powerStyle);
                minY = yValues.Min();
                maxY = yValues.Max();
                graph.graphs[0].SetYAxesScale(minY - 1, maxY + 1);
                graph.graphs[0].SetYAxesTitle(0, "W");
            }
            // Runs in every case, including when neither mode flag is set and no curve was added.
            graph.graphs[0].ApplyAutoScale(0, false);
        }

        private void TempGraph_Checked(object sender, RoutedEventArgs e)
        {
            redrawGraph();
        }

        private void TempGraph_Unchecked(object sender, RoutedEventArgs e)
        {
            // redrawGraph only adds checked curves and never removes unchecked ones, so this
            // removal is needed. The box's Name is used as the curve name, so only a box named
            // like a redrawGraph curve, such as temp1Graph or shellTemp2Graph, removes one.
            var ctrl = sender as CheckBox;
            graph.graphs[0].RemoveCurve("", ctrl.Name);
            redrawGraph();
        }

        private void Pvt_Checked(object sender, RoutedEventArgs e)
        {
            redrawGraph();
        }
    }
}
