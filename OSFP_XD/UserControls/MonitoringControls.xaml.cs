/*
 * Holds a refresh button for the monitoring view; a click calls the OnRefreshPressed callback if
 * one is set and does nothing otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OSFP_XD.UserControls
{
    /// <summary>
    /// Interaction logic for MonitoringControls.xaml
    /// </summary>
    public partial class MonitoringControls : UserControl
    {
        public Action OnRefreshPressed;
        
        public MonitoringControls()
        {
            InitializeComponent();
        }

        private void btn_refresh_Click(object sender, RoutedEventArgs e)
        {
            if (OnRefreshPressed != null)
                OnRefreshPressed();
        }
    }
}
