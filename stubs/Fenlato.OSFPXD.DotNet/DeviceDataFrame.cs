// Stand-in for the board's .NET library (Fenlato.OSFPXD.DotNet), which belongs to the device
// and is served by no registry: one reading of a module, as OSFP-XD reads it.
namespace Fenlato.OSFPXD.DotNet
{
    public class DeviceDataFrame
    {
        public double[] temperature = new double[4];
        public double[] shellTemperature = new double[3];
        /// <summary>
        /// Module power in W; a property, since the card binds to it.
        /// </summary>
        public double MPD { get; set; }
    }
}
