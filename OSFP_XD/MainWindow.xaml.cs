/*
 * Wires the window's controls to one shared Device and to a LoggingService over that device. Each
 * of the four monitoring cards starts, stops and exports its own module's log. The all-modules
 * control starts every card at once and is stopped when the last run ends, which an interlocked
 * counter tracks. Readings from logging runs and from the refresh button both land in
 * App.deviceDataFrame and in the matching card, and exports go to a CSV file picked in a save
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Fenlato.OSFPXD.DotNet;
using Microsoft.Win32;
using OSFP_XD.Services;
using OSFP_XD.UserControls;

namespace OSFP_XD
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: joins every control to the board and the logging.
    /// The I2C and power spot controls work on module 1, the program having no module selector.
    /// </summary>
    public partial class MainWindow : Window
    {
        Device device = new Device();
        LoggingService loggingService;
        MonitoringCard[] cards;

        public MainWindow()
        {
            InitializeComponent();
            loggingService = new LoggingService(device);
            // Position i must hold the card for module i: handlers look cards up by the event's
            // Index, and refresh reads module i into cards[i].
            cards = new MonitoringCard[] { card1, card2, card3, card4 };

            foreach (MonitoringCard card in cards)
            {
                card.OnStartLogging += Card_OnStartLogging;
                card.OnStopLogging += Card_OnStopLogging;
                card.OnExportLog += Card_OnExportLog;
            }

            allModulesLogging.OnStartAllLogging += AllModulesLogging_OnStartAllLogging;
            allModulesLogging.OnStopAllLogging += AllModulesLogging_OnStopAllLogging;
            allModulesLogging.ExportAllLogs += AllModulesLogging_ExportAllLogs;

            // Page changes and writes go straight to the device, with no reply to the control.
            i2cRWControls.OnMemoryPageChange += page => device.SetPage(0, page);
            i2cRWControls.OnReadTriggered += I2CRWControls_OnReadTriggered;
            i2cRWControls.OnWriteTriggered += (address, value) => device.WriteByte(0, address, value);
            i2cRWControls.OnMultiReadTriggered += I2CRWControls_OnMultiReadTriggered;

            // Reads the stored spots each time the control loads, so it shows the device's state
            // rather than its own.
            moduleConfiguration.Loaded += (sender, e) => moduleConfiguration.RefreshPowerSpots(device.ReadPowerSpots(0));
            // This is assigned rather than added, so it replaces any handler set before it.
            moduleConfiguration.OnSpotPressed = ModuleConfiguration_OnSpotPressed;

            // Also assigned, so only this handler is kept.
            monitoringControls.OnRefreshPressed = MonitoringControls_OnRefreshPressed;
        }

        #region Logging
        /// <summary>
        /// Runs the card's module: each entry reaches the card on the UI thread, and the card
        /// stops at the run's end, before ended is called.
        /// </summary>
        private void startModule(MonitoringCard card, int interval, int duration, Action ended)
        {
            int index = card.Index;
            // Entries after the first arrive on timer threads, so each one is posted to the UI
            // thread without blocking the timer.
            loggingService.Start(index, interval, duration, entry => Dispatcher.InvokeAsync(() =>
            {
                // The index is taken before the lambda, so every entry of this run goes to the
                // same slot and card.
                App.deviceDataFrame[index] = entry.frame;
                card.DataFrame = entry.frame;
                card.LogEntryReceived(entry);
            }), () =>
            {
                card.StopLogging();
                if (ended != null)
                    ended();
            });
        }

        private void Card_OnStartLogging(object sender, StartLoggingEventArgs e)
        {
            // Passing null means a single card's run tells no one else when it ends.
            startModule(cards[e.Index], e.Interval, e.Duration, null);
        }

        private void Card_OnStopLogging(object sender, EventArgs e)
        {
            // LoggingService.Stop skips the end callback, so nothing here calls the card's
            // StopLogging.
            loggingService.Stop(((MonitoringCard)sender).Index);
        }

        private void Card_OnExportLog(object sender, ExportLogEventArgs e)
        {
            string fileName = askFileName();
            if (fileName != null)
                LoggingService.WriteLog(fileName, new Dictionary<int, List<LogEntry>> { { e.Index, cards[e.Index].GraphLog } });
        }

        private void AllModulesLogging_OnStartAllLogging(object sender, StartLoggingEventArgs e)
        {
            // Counts the runs still going. Each run that ends by itself decrements it; with four
            // cards, the fourth end brings it from 1 to 0.
            int running = cards.Length;
            foreach (MonitoringCard card in cards)
            {
                card.InitLogging(e.Interval, e.Duration);
                startModule(card, e.Interval, e.Duration, () =>
                {
                    // Runs can end on different timer threads at the same moment, hence the
                    // interlocked decrement and the hop to the UI thread.
                    if (Interlocked.Decrement(ref running) == 0)
                        Dispatcher.Invoke(() => allModulesLogging.StopLogging());
                });
            }
            allModulesLogging.StartLogging();
        }

        private void AllModulesLogging_OnStopAllLogging(object sender, EventArgs e)
        {
            // Stopping skips every end callback, so the counter never reaches zero; this handler
            // stops each card and the group control itself.
            foreach (MonitoringCard card in cards)
            {
                loggingService.Stop(card.Index);
                card.StopLogging();
            }
            allModulesLogging.StopLogging();
        }

        private void AllModulesLogging_ExportAllLogs(object sender, EventArgs e)
        {
            string fileName = askFileName();
            if (fileName != null)
                LoggingService.WriteLog(fileName, cards.ToDictionary(card => card.Index, card => card.GraphLog));
        }

        /// <summary>
        /// The CSV file to write, or null when the dialog is cancelled.
        /// </summary>
        private string askFileName()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Comma Separated Values (.csv)|*.csv";
            saveFileDialog.Title = "Save As";
            // ShowDialog gives a nullable bool, so both false and null count as a cancel.
            return saveFileDialog.ShowDialog(this) == true ? saveFileDialog.FileName : null;
        }
        #endregion

        #region EEPROM
        private void I2CRWControls_OnReadTriggered(byte address)
        {
            byte value = device.ReadByte(0, address);
            // Example: byte 10 shows as "0A", as "00001010", and as the character with code 10.
            i2cRWControls.tb_SingleByteHexadecimal.Text = value.ToString("X2");
            i2cRWControls.tb_SingleByteMemoryContentBinary.Text = Convert.ToString(value, 2).PadLeft(8, '0');
            i2cRWControls.tb_SingleByteASCII.Text = Convert.ToChar(value).ToString();
        }

        private void I2CRWControls_OnMultiReadTriggered(byte startAddress, byte endAddress, out byte[] values)
        {
            // A reversed range yields null without calling the device.
            values = endAddress < startAddress ? null : device.ReadBytes(0, startAddress, endAddress);
        }
        #endregion

        #region Power spots and readings
        private void ModuleConfiguration_OnSpotPressed(int spot, bool[] isSpotOn)
        {
            byte[] spots = new byte[2];
            // Packs 16 flags into two bytes, lowest bit first. Spot index 10 goes to byte 1, bit 2
            // (0x04). isSpotOn needs at least 16 entries.
            for (int i = 0; i < 16; i++)
            {
                if (isSpotOn[i])
                    spots[i / 8] |= (byte)(1 << (i % 8));
            }
            device.WritePowerSpots(0, spots);
        }

        private void MonitoringControls_OnRefreshPressed()
        {
            for (int i = 0; i < cards.Length; i++)
            {
                // All four modules are read one after another on the UI thread.
                App.deviceDataFrame[i] = device.ReadFrame(i);
                cards[i].DataFrame = App.deviceDataFrame[i];
            }
            // Only module index 0's first temperature is shown, formatted in the current culture.
            monitoringControls.txt_temperature.Text = App.deviceDataFrame[0].temperature[0].ToString();
        }
        #endregion
    }
}
