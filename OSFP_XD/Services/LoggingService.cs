using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using Fenlato.OSFPXD.DotNet;
using OSFP_XD.UserControls;

namespace OSFP_XD.Services
{
    /// <summary>
    /// Runs the logging of each module on its own timer and writes logs as CSV. Callbacks come on
    /// the caller's thread for the first reading and on a thread-pool thread after it.
    /// </summary>
    public class LoggingService
    {
        Device _device;

        /// <summary>
        /// The timer of each running module; a run that is no longer here has ended.
        /// </summary>
        Dictionary<int, Timer> _runs = new Dictionary<int, Timer>();

        public LoggingService(Device device)
        {
            _device = device;
        }

        #region Runs
        /// <summary>
        /// Reads the module at once and then every interval seconds. Entry n is at second
        /// n * interval; the last one does not pass the duration, and ended follows it.
        /// </summary>
        public void Start(int module, int interval, int duration, Action<LogEntry> entryReceived, Action ended)
        {
            Stop(module);
            Timer timer = new Timer(interval * 1000.0);
            int count = 0;
            ElapsedEventHandler read = (sender, e) =>
            {
                lock (timer)
                {
                    if (!isRunning(module, timer))
                        return;
                    double second = count * interval;
                    count++;
                    entryReceived(new LogEntry() { second = second, frame = _device.ReadFrame(module) });
                    if (second + interval > duration)
                    {
                        Stop(module);
                        ended();
                    }
                }
            };
            timer.Elapsed += read;
            lock (_runs)
            {
                _runs[module] = timer;
            }
            read(this, null);
            if (isRunning(module, timer))
                timer.Start();
        }

        /// <summary>
        /// Ends the module's run, if any, without its end callback.
        /// </summary>
        public void Stop(int module)
        {
            lock (_runs)
            {
                Timer timer;
                if (_runs.TryGetValue(module, out timer))
                {
                    timer.Stop();
                    _runs.Remove(module);
                }
            }
        }

        bool isRunning(int module, Timer timer)
        {
            lock (_runs)
            {
                Timer current;
                return _runs.TryGetValue(module, out current) && current == timer;
            }
        }
        #endregion

        #region CSV
        /// <summary>
        /// Writes the logs of the given modules (indexed from 0) to one CSV file, in module order.
        /// </summary>
        public static void WriteLog(string fileName, IDictionary<int, List<LogEntry>> logs)
        {
            using (var streamWriter = new StreamWriter(fileName, false))
            {
                streamWriter.WriteLine("Module,Second,Temp 1,Temp 2,Temp 3,Temp 4,Shell Temp 1,Shell Temp 2,Shell Temp 3,Power (W)");
                foreach (var log in logs.OrderBy(l => l.Key))
                {
                    foreach (LogEntry entry in log.Value)
                    {
                        IEnumerable<double> values = new double[] { entry.second }.Concat(entry.frame.temperature).Concat(entry.frame.shellTemperature).Concat(new double[] { entry.frame.MPD });
                        streamWriter.WriteLine((log.Key + 1) + "," + string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture))));
                    }
                }
            }
        }
        #endregion
    }
}
