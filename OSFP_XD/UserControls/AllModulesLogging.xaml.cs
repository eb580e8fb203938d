/*
 * Provides a logging control panel that checks the interval and total duration typed by the user
 * and raises events asking to start logging, stop logging or export the logs. The click handlers
 * only raise those events; the control's look changes only when StartLogging or StopLogging is
 * called on it. A timer shared by these two methods counts whole seconds into ElapsedTime while
 * logging runs. Enable and Disable switch the control on or off and report DisabledVisibility as
 * changed.
 */
using OSFP_XD.Model;
using OSFP_XD.Services;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace OSFP_XD.UserControls
{
    /// <summary>
    /// Interaction logic for AllModulesLogging.xaml
    /// </summary>
    public partial class AllModulesLogging : UserControl, INotifyPropertyChanged
    {
        public event StartAllLoggingHandler OnStartAllLogging;
        public event EventHandler OnStopAllLogging;
        public event EventHandler ExportAllLogs;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ticks once every 1000 ms while running; System.Timers raises Elapsed off the UI thread
        /// by default.
        /// </summary>
        private Timer timer = new Timer();

        private long _elapsedTime = 0;

        /// <summary>
        /// Create all logging page.
        /// </summary>
        public AllModulesLogging()
        {
            InitializeComponent();

            // Binding the control to itself lets bindings read ElapsedTime and DisabledVisibility
            // from this class.
            DataContext = this;
            timer.Elapsed += Timer_Elapsed;
            timer.Interval = 1000;
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ElapsedTime++;
        }

        /// <summary>
        /// Holds the seconds counted since the last StartLogging. The setter raises PropertyChanged
        /// so bindings refresh.
        /// </summary>
        public long ElapsedTime
        {
            get { return _elapsedTime; }
            set
            {
                _elapsedTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElapsedTime"));
            }
        }

        private void btn_startLogging_Click(object sender, RoutedEventArgs e)
        {
            // The button caption doubles as the state flag. The exact text "Start Logging" means
            // idle; any other caption makes the click a stop request.
            if (btn_startLogging.Content.ToString() == "Start Logging")
            {
                int interval = 0;

                if (!int.TryParse(lbl_interval.Text, out interval))
                {
                    MessageBox.Show(Window.GetWindow(this), "Invalid Interval.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                int totalDuration = 0;

                if (!int.TryParse(lbl_totalDuration.Text, out totalDuration))
                {
                    MessageBox.Show(Window.GetWindow(this), "Invalid Duration.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                // Checks run in order: parse both values, reject zeros, then reject an interval
                // larger than the duration. For example, interval 10 with duration 5 is refused,
                // while 5 with 10 passes.
                if (interval == 0)
                {
                    MessageBox.Show(Window.GetWindow(this), "Interval cannot be 0.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }
                else if (totalDuration == 0)
                {
                    MessageBox.Show(Window.GetWindow(this), "Duration cannot be 0.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }
                else if (interval > totalDuration)
                {
                    MessageBox.Show(Window.GetWindow(this), "Interval cannot be bigger than Duration.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                // Only asks for a start; the UI stays idle until StartLogging is called.
                OnStartAllLogging?.Invoke(this, new StartLoggingEventArgs(interval, totalDuration));
            }
            else
            {
                OnStopAllLogging?.Invoke(this, new EventArgs());
            }
            
        }

        public void StartLogging()
        {
            btn_startLogging.Content = "Stop Logging";

            btn_ExportLog.IsEnabled = false;

            lbl_interval.IsEnabled = false;
            lbl_totalDuration.IsEnabled = false;

            btn_startLogging.IsEnabled = true;

            // The counter is reset before the timer starts, so every run counts from 0.
            ElapsedTime = 0;
            timer.Start();
        }

        public void StopLogging()
        {
            // Stopping keeps the last ElapsedTime on show and turns the inputs and export back on.
            timer.Stop();
            btn_startLogging.Content = "Start Logging";

            btn_ExportLog.IsEnabled = true;

            lbl_interval.IsEnabled = true;
            lbl_totalDuration.IsEnabled = true;
        }

        private void Btn_ExportLog_Click(object sender, RoutedEventArgs e)
        {
            ExportAllLogs?.Invoke(this, new EventArgs());
        }


        public void Enable()
        {
            IsEnabled = true;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        public void Disable()
        {
            IsEnabled = false;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisabledVisibility"));
        }

        /// <summary>
        /// This property has no setter. Enable and Disable raise its change event themselves so
        /// bindings see the new value.
        /// </summary>
        public Visibility DisabledVisibility
        {
            get
            {
                return IsEnabled == true ? Visibility.Hidden : Visibility.Visible;
            }
        }

    }
}
