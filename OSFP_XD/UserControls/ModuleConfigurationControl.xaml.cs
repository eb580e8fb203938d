/*
 * WPF control that shows 16 power spots as rectangles, red when on and dark gray when off, from a
 * shared 16-entry on/off array. The array is filled from two bit-packed bytes or toggled by
 * clicking a rectangle. Each click reports the spot number and the array through a callback, then
 * repaints. Enable and Disable also notify the binding for an overlay that is visible only while
 * the control is disabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace OSFP_XD.UserControls
{
    /// <summary>
    /// Interaction logic for ModuleConfigurationControl.xaml
    /// </summary>
    public partial class ModuleConfigurationControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Index is the 1-based spot number minus one.
        /// </summary>
        bool[] isSpotOn = new bool[16];
        /// <summary>
        /// Receives the 1-based spot number and the live state array itself, not a copy.
        /// </summary>
        public Action<int,bool[]> OnSpotPressed;
        public ModuleConfigurationControl()
        {
            InitializeComponent();
            DataContext = this;

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no bytes, only repaints the current state.
        /// </summary>
        public void RefreshPowerSpots(byte[] spots = null)
        {
            if (spots != null)
            {
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        // Byte 0 bit j sets index j and byte 1 bit j sets index 8+j; e.g. spots[1]
                        // = 0x05 turns on spots 9 and 11.
                        isSpotOn[i * 8 + j] = ((spots[i] >> j) & 1) != 0;
                    }
                }
            }
            var grid = this.FindChildren<Grid>().ToList()[0];
            var rects = grid.FindChildren<Rectangle>();

            foreach (var rect in rects)
            {
                // Characters from position 9 on must be the 1-based spot number, e.g. "12" paints
                // from isSpotOn[11].
                int rectIndex = int.Parse(rect.Name.Substring(9, rect.Name.Length - 9));
                rect.Fill = isSpotOn[rectIndex - 1] ? Brushes.Red : Brushes.DarkGray;

            }

        }
        private void rect_spot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string name = (sender as Rectangle).Name;
            int spot = int.Parse(name.Substring(9, name.Length - 9));

            // Toggled before the callback so it sees the new state.
            isSpotOn[spot - 1] = !isSpotOn[spot - 1];


            OnSpotPressed?.Invoke(spot, isSpotOn);
            RefreshPowerSpots();
        }

        private void R_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void R_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        public void Enable()
        {
            IsEnabled = true;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DisabledVisibility)));
        }
        public void Disable()
        {
            IsEnabled = false;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DisabledVisibility)));
        }
        public Visibility DisabledVisibility
        {
            get
            {
                // Hidden while enabled and Visible while disabled, so the bound overlay covers the
                // spots only when the control is disabled.
                return IsEnabled ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            }
        }
    }
}
