/*
 * Defines the data a logging run produces and the event arguments and delegates used to request
 * logging. StartLoggingEventArgs carries an interval, a duration and an optional Index.
 * ExportLogEventArgs carries only the Index of the log to export. LogEntry pairs one
 * DeviceDataFrame with its time offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO.Ports;
using System.ComponentModel.Design;
using OSFP_XD.UserControls;
using Fenlato.OSFPXD.DotNet;

namespace OSFP_XD.UserControls
{
    public delegate void StartLoggingHandler(object sender, StartLoggingEventArgs e);
    public delegate void StartAllLoggingHandler(object sender, StartLoggingEventArgs e);

    /// <summary>
    /// One reading of a logging run, taken second seconds after its start.
    /// </summary>
    public class LogEntry
    {
        public double second;
        public DeviceDataFrame frame;
    }

    public class StartLoggingEventArgs : EventArgs
    {
        public StartLoggingEventArgs(int interval, int duration)
        {
            Interval = interval;
            Duration = duration;
        }

        /// <summary>
        /// Chains to the two-argument constructor, then sets Index; with the two-argument form,
        /// Index keeps its default of 0.
        /// </summary>
        public StartLoggingEventArgs(int index, int interval, int duration) : this(interval, duration)
        {
            Index = index;
        }

        public int Index { get; private set; }
        public int Interval { get; private set; }
        public int Duration { get; private set; }
    }

    public class ExportLogEventArgs : EventArgs
    {
        public ExportLogEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
