/*
 * Tests LoggingService against a Device, with a new device, service and collectors for each test.
 * The start helper stores every logged entry in a list under a lock and counts end callbacks. It
 * also signals an event so a test can wait for the run to finish. The timed tests then sleep to
 * catch any read that arrives late. The last test writes a log to a temp file and parses it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Fenlato.OSFPXD.DotNet;
using OSFP_XD.Services;
using OSFP_XD.UserControls;
using Xunit;

namespace OSFPXD.Tests
{
    public class LoggingServiceTests
    {
        Device device = new Device();
        LoggingService service;
        List<LogEntry> entries = new List<LogEntry>();
        int ends = 0;
        ManualResetEvent ended = new ManualResetEvent(false);

        public LoggingServiceTests()
        {
            service = new LoggingService(device);
            // Module 3 has spots 1 and 9 on, so its reading differs from the others'.
            device.WritePowerSpots(2, new byte[] { 0x01, 0x01 });
        }

        void start(int interval, int duration)
        {
            // Entries may arrive from another thread, hence the lock and Interlocked.
            service.Start(2, interval, duration, entry => { lock (entries) entries.Add(entry); }, () => { Interlocked.Increment(ref ends); ended.Set(); });
        }

        [Fact]
        public void RunReadsAtEachIntervalUpToTheDurationThenEndsOnce()
        {
            start(1, 2);
            Assert.True(ended.WaitOne(5000));
            // The extra wait checks that no further entries or end calls arrive after the end
            // signal.
            Thread.Sleep(1500);

            // An interval of 1 and a duration of 2 give reads at seconds 0, 1 and 2, so the
            // duration itself is included.
            Assert.Equal(new double[] { 0, 1, 2 }, entries.Select(e => e.second));
            double power = device.ReadFrame(2).MPD;
            // This check ensures the next assertion can tell module index 2 from index 0.
            Assert.NotEqual(device.ReadFrame(0).MPD, power);
            Assert.All(entries, e => Assert.Equal(power, e.frame.MPD));
            Assert.Equal(1, ends);
        }

        [Fact]
        public void StopEndsARunEarlyWithoutTheEndCallback()
        {
            start(1, 10);
            // Stopping straight after Start leaves only the second-0 read.
            service.Stop(2);
            Thread.Sleep(1500);

            Assert.Single(entries);
            Assert.Equal(0, ends);
        }

        [Fact]
        public void WrittenLogReadsBackAsHeaderAndARowPerEntry()
        {
            DeviceDataFrame frame = device.ReadFrame(2);
            string fileName = Path.GetTempFileName();
            try
            {
                LoggingService.WriteLog(fileName, new Dictionary<int, List<LogEntry>>
                {
                    { 3, new List<LogEntry> { new LogEntry() { second = 0.5, frame = frame } } },
                    { 0, new List<LogEntry> { new LogEntry() { second = 0, frame = frame }, new LogEntry() { second = 1, frame = frame } } }
                });
                string[] lines = File.ReadAllLines(fileName);

                Assert.Equal("Module,Second,Temp 1,Temp 2,Temp 3,Temp 4,Shell Temp 1,Shell Temp 2,Shell Temp 3,Power (W)", lines[0]);
                // Rows follow ascending key order, and each key shows as key plus one: key 0 gives
                // two rows of "1", and key 3 gives "4".
                Assert.Equal(new[] { "1", "1", "4" }, lines.Skip(1).Select(l => l.Split(',')[0]));
                string[] last = lines[3].Split(',');
                Assert.Equal("0.5", last[1]);
                // Column 2 is Temp 1 and column 9 is power, both parsed with invariant culture.
                Assert.Equal(frame.temperature[0], double.Parse(last[2], System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal(frame.MPD, double.Parse(last[9], System.Globalization.CultureInfo.InvariantCulture));
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
