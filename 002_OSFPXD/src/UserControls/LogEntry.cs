using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO.Ports;
using System.ComponentModel.Design;
using OSFP_XD.UserControls;
using OSFP_XD.Classes.ZedGraphic;
using OSFP_XD.Classes.To_TU_Lib;
using Win32;

namespace OSFP_XD.UserControls
{
    public delegate void StartLoggingHandler(object sender, StartLoggingEventArgs e);
    /// <summary>
    /// Same signature as StartLoggingHandler, so one method can handle both events.
    /// </summary>
    public delegate void StartAllLoggingHandler(object sender, StartLoggingEventArgs e);
}
