/*
 * Holds an application-wide static array of DeviceDataFrame with four slots, which the private
 * constructor allocates.
 */
using System.Windows;
using Fenlato.OSFPXD.DotNet;


namespace OSFP_XD
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static DeviceDataFrame[] deviceDataFrame;
        private App()
        {
            deviceDataFrame = new DeviceDataFrame[4];
        } 
    }
}
