using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using OSFP_XD.Model;

/// <summary>
/// Code behind of the user control that contains the user interfaces expected to interact with EEPROM memory
/// </summary>
namespace OSFP_XD.UserControls
{
    /// <summary>
    /// Interaction logic for I2CRWControls.xaml
    /// </summary>
    public partial class I2CRWControls : UserControl, INotifyPropertyChanged
    {
        #region Event Handlers

        /// <summary>
        /// Event Handler that is invoked when user changes the EEPROM page
        /// </summary>
        public event MemoryPageChangedEventHandler OnMemoryPageChange;

        /// <summary>
        /// Event Handler that is invoked when a user requests for the value at a particular EEPROM address
        /// </summary>
        public event ReadValueEventHandler OnReadTriggered;

        /// <summary>
        /// Event Handler that is invoked when a user requests to write a value at a particular EEPROM address
        /// </summary>
        public event WriteValueEventHandler OnWriteTriggered;

        /// <summary>
        /// Event Handler that is invoked when a user requests to do multi-byte read starting from a particular EEPROM address 
        /// </summary>
        public event ReadMultipleValueEventHandler OnMultiReadTriggered;

        /// <summary>
        /// Event Handler that is invoked when a user requests to perform EEPROM Refresh operation (Note: Not used currently)
        /// </summary>
        public event RefreshEventHandler OnRefreshTriggered;

        public event PropertyChangedEventHandler PropertyChanged;

        public delegate void MemoryPageChangedEventHandler(byte memPage);

        /// <summary>
        /// A handler leaves values null to signal that there is nothing to show.
        /// </summary>
        public delegate void ReadMultipleValueEventHandler(byte startAddress, byte endAddress, out byte[] values);

        public delegate void ReadValueEventHandler(byte address);

        public delegate void RefreshEventHandler(byte address);

        /// <summary>
        /// Event Handler that is invoked when a user attempts for Multi-byte writes in Sequential Mode
        /// </summary>
        public delegate void WriteMultipleValueEventHandler(bool isSequential);

        public delegate void WriteValueEventHandler(byte address, byte value);
        #endregion

        /// <summary>
        /// A list of EEPROM entity that will contain address, ascii, hex and binary data
        /// </summary>
        public List<I2CValueModel> multiBytes = new List<I2CValueModel>();

        /// <summary>
        /// A flag to indicate whether intended mode is Sequential Mode
        /// </summary>
        private bool isSequential = false;

        public I2CRWControls()
        {
            InitializeComponent();

            // The grid gets its own DataContext, which overrides the control-wide one set next for
            // the grid's subtree.
            multiByteGrid.DataContext = multiBytes;

            this.DataContext = this;
        }

        #region Button Event Handlers

        #region Memory Location Event Handlers

        /// <summary>
        /// Each fixed page sends its number at once and locks the custom page entry, restoring the
        /// grey placeholder.
        /// </summary>
        private void rb_UpperPage00_Checked(object sender, RoutedEventArgs e)
        {
            OnMemoryPageChange?.Invoke(0);
            tbox_pageNum.IsEnabled = false;
            btn_setPageNum.IsEnabled = false;
            tbox_pageNum.Text = "Page Number";
            tbox_pageNum.Foreground = Brushes.Gray;
        }

        private void rb_UpperPage01_Checked(object sender, RoutedEventArgs e)
        {
            OnMemoryPageChange?.Invoke(1);
            tbox_pageNum.IsEnabled = false;
            btn_setPageNum.IsEnabled = false;
            tbox_pageNum.Text = "Page Number";
            tbox_pageNum.Foreground = Brushes.Gray;
        }

        private void rb_UpperPage02_Checked(object sender, RoutedEventArgs e)
        {
            OnMemoryPageChange?.Invoke(2);
            tbox_pageNum.IsEnabled = false;
            btn_setPageNum.IsEnabled = false;
            tbox_pageNum.Text = "Page Number";
            tbox_pageNum.Foreground = Brushes.Gray;
        }

        private void rb_UpperPage03_Checked(object sender, RoutedEventArgs e)
        {
            OnMemoryPageChange?.Invoke(3);
            tbox_pageNum.IsEnabled = false;
            btn_setPageNum.IsEnabled = false;
            tbox_pageNum.Text = "Page Number";
            tbox_pageNum.Foreground = Brushes.Gray;
        }

        /// <summary>
        /// Unlocks custom page entry; nothing is sent until Set is pressed.
        /// </summary>
        private void rb_none_Checked(object sender, RoutedEventArgs e)
        {
            tbox_pageNum.IsEnabled = true;
            tbox_pageNum.Text = "";
            btn_setPageNum.IsEnabled = true;
            tbox_pageNum.Text = "Page Number";
        }

        /// <summary>
        /// Page text is parsed as decimal 0 to 255; on bad input no page change is sent and no
        /// message is shown.
        /// </summary>
        private void btn_setPageNum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte memPage = Convert.ToByte(tbox_pageNum.Text);
                OnMemoryPageChange?.Invoke(memPage);
            }
            catch (FormatException)
            {
                // FormatException could be thrown when the user inputs text or null value in textbox
            }
            catch(OverflowException)
            {
                // OverflowException could be thrown when the user inputs negative values or values greater than 255 in textbox
            }
        }
        #endregion

        #region I2CRWSingleDlg
        private void b_ReadSingleByte_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button is disabled for the duration of the read, and the finally block
                // re-enables it on every path, including return and exceptions.
                b_ReadSingleByte.IsEnabled = false;
                // Parsed as int, so values outside 0 to 255 reach the range check below.
                int address = Convert.ToInt32(tb_ByteAddressDecimal.Text);

                if (address > 255 || address < 0)
                {
                    tb_ByteAddressDecimal.Text = "";
                    MessageBox.Show("Error: Address Required (0 to 255)");
                    return;
                }
                OnReadTriggered?.Invoke((byte)address);
            }
            catch (FormatException)
            {
                // FormatException could be thrown when the user inputs text or null value in textbox
            }
            catch (OverflowException)
            {
                // OverflowException could be thrown when the user inputs values beyond the int range in textbox
            }
            finally
            {
                b_ReadSingleByte.IsEnabled = true;
            }
        }

        private void b_WriteSingleByte_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty hex field is rejected with a message before any parsing.
                if (tb_SingleByteHexadecimal.Text.Length < 1)
                {
                    MessageBox.Show("Error: Insufficient Data to Write");
                    return;
                }
                int address = Convert.ToInt32(tb_ByteAddressDecimal.Text);
                // Parsed as base 16, for example "1F" gives 31, and anything above FF overflows in
                // ToByte.
                byte data = Convert.ToByte(Convert.ToUInt32(tb_SingleByteHexadecimal.Text, 16));

                if (address > 255 || address < 0)
                {
                    tb_ByteAddressDecimal.Text = "";
                    MessageBox.Show("Error: Address Required (0 to 255)");
                    return;
                }
                // Reached only when the address is in range and the data parsed as a byte.
                OnWriteTriggered?.Invoke((byte)address, data);
            }
            catch (ArgumentOutOfRangeException)
            {
                // ArgumentOutOfRangeException could be thrown when the user inputs hex values less than 0x00 (e.g. 0xFF) in the hex value textbox
                MessageBox.Show("Error: Address (0 to 255) and Hex Value (00 to FF) Required");
            }
            catch (ArgumentException)
            {
                // Exception could be thrown when the user inputs a string into the address textbox (e.g. "address")
                MessageBox.Show("Error: Address (0 to 255) and Hex Value (00 to FF) Required");
            }
            catch (FormatException)
            {
                // FormatException could be thrown when the user inputs text or null value in textbox
                MessageBox.Show("Error: Address (0 to 255) and Hex Value (00 to FF) Required");
            }
            catch (OverflowException)
            {
                // OverflowException could be thrown when the user inputs hex values greater than FF, or values beyond the int range
                MessageBox.Show("Error: Address (0 to 255) and Hex Value (00 to FF) Required");
            }
        }
        #endregion

        #region MultiByteMode
        private void b_ReadMultiByte_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int startAddress = Convert.ToInt32(tb_StartingAddressDecimal.Text);
                int endAddress = Convert.ToInt32(tb_EndAddressDecimal.Text);
                if (startAddress > 255 || startAddress < 0 || endAddress > 255 || endAddress < 0)
                {
                    MessageBox.Show("Error: Address Required (0 to 255)");
                    return;
                }
                byte[] values = null;
                // The handler supplies the bytes from startAddress to endAddress.
                OnMultiReadTriggered?.Invoke((byte)startAddress, (byte)endAddress, out values);
                if (values == null) return;
                // Cleared only after a non-null result, so a read with no result keeps the
                // previous rows.
                multiBytes.Clear();
                foreach (var item in values.Select((value, i) => new { value, i }))
                {
                    // The address is computed as int before ToString, so it does not wrap at 255.
                    // For example, start 10, index 3 and byte 0x41 give "13", "0x41", "01000001"
                    // and "A". Bytes map to chars by code, so control bytes appear as non-printing
                    // characters.
                    multiBytes.Add(new I2CValueModel() { Address = (startAddress + item.i).ToString(), Hex = "0x" + item.value.ToString("X2"), Binary = Convert.ToString(item.value, 2).PadLeft(8,'0'), Ascii = Convert.ToChar(item.value).ToString() });
                }
                // List does not raise change notifications, and reassigning the same instance
                // would not refresh, so the source is cleared first.
                multiByteGrid.ItemsSource = null;
                multiByteGrid.ItemsSource = multiBytes;
            }
            catch (FormatException)
            {
                // FormatException could be thrown when the user inputs text or null value in textbox
            }
            catch (OverflowException)
            {
                // OverflowException could be thrown when the user inputs values beyond the int range in textbox
            }
        }

        /// <summary>
        /// Writes the rows from the last multi-byte read, and with no rows the file holds only the
        /// header line.
        /// </summary>
        private void b_SaveMultiByte_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Comma Separated Values (.csv)|*.csv";
            saveFileDialog.Title = "Save As";
            if (saveFileDialog.ShowDialog() != true)
                return;
            // Passing false for append overwrites any existing file.
            using (var streamWriter = new StreamWriter(saveFileDialog.FileName, false))
            {
                streamWriter.WriteLine("Address,Hex,Binary,ASCII");
                foreach (var indEeprom in multiBytes)
                {
                    streamWriter.WriteLine(indEeprom.Address + "," + indEeprom.Hex + "," + indEeprom.Binary + "," + indEeprom.Ascii);
                }
            }
        }

        private void tbox_pageNum_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only that exact text is cleared; any other text stays, but it is switched to black.
            if (tbox_pageNum.Text == "Page Number") tbox_pageNum.Clear();
            tbox_pageNum.Foreground = Brushes.Black;
        }
        #endregion
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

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
        /// Visible only while the control is disabled; Enable and Disable raise the change for this
        /// property.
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
