// Stand-in for the board's .NET library (Fenlato.OSFPXD.DotNet), which belongs to the device
// and is served by no registry: a board with four module slots kept in memory. No hardware is
// reached; readings are worked out from the power spots that are on.
using System;

namespace Fenlato.OSFPXD.DotNet
{
    public class Device
    {
        public const int ModuleCount = 4;
        public const int PageSize = 256;

        const double AmbientTemperature = 25.0;
        const double IdlePower = 0.5;
        const double SpotPower = 0.75;

        // Per module: byte 0 bit j is spot j+1, byte 1 bit j is spot j+9.
        byte[][] _spots = new byte[ModuleCount][];
        byte[] _page = new byte[ModuleCount];
        // Per module, per page: 256 bytes, zero until written.
        byte[][][] _eeprom = new byte[ModuleCount][][];
        object _lock = new object();

        public Device()
        {
            for (int m = 0; m < ModuleCount; m++)
            {
                _spots[m] = new byte[2];
                _eeprom[m] = new byte[256][];
            }
        }

        #region Power spots
        public byte[] ReadPowerSpots(int module)
        {
            lock (_lock)
            {
                return (byte[])_spots[module].Clone();
            }
        }

        public void WritePowerSpots(int module, byte[] spots)
        {
            lock (_lock)
            {
                _spots[module][0] = spots[0];
                _spots[module][1] = spots[1];
            }
        }
        #endregion

        #region EEPROM
        public void SetPage(int module, byte page)
        {
            lock (_lock)
            {
                _page[module] = page;
            }
        }

        public byte ReadByte(int module, byte address)
        {
            lock (_lock)
            {
                return currentPage(module)[address];
            }
        }

        public void WriteByte(int module, byte address, byte value)
        {
            lock (_lock)
            {
                currentPage(module)[address] = value;
            }
        }

        /// <summary>
        /// The bytes from start to end inclusive.
        /// </summary>
        public byte[] ReadBytes(int module, byte start, byte end)
        {
            lock (_lock)
            {
                byte[] values = new byte[end - start + 1];
                Array.Copy(currentPage(module), start, values, 0, values.Length);
                return values;
            }
        }

        byte[] currentPage(int module)
        {
            byte page = _page[module];
            if (_eeprom[module][page] == null)
                _eeprom[module][page] = new byte[PageSize];
            return _eeprom[module][page];
        }
        #endregion

        #region Readings
        /// <summary>
        /// Power rises with each spot that is on, and each temperature with the power above the
        /// ambient.
        /// </summary>
        public DeviceDataFrame ReadFrame(int module)
        {
            int spotsOn = 0;
            lock (_lock)
            {
                for (int j = 0; j < 8; j++)
                    spotsOn += ((_spots[module][0] >> j) & 1) + ((_spots[module][1] >> j) & 1);
            }
            DeviceDataFrame frame = new DeviceDataFrame();
            frame.MPD = IdlePower + SpotPower * spotsOn;
            for (int i = 0; i < frame.temperature.Length; i++)
                frame.temperature[i] = AmbientTemperature + (4.0 + i) * frame.MPD;
            for (int i = 0; i < frame.shellTemperature.Length; i++)
                frame.shellTemperature[i] = AmbientTemperature + (2.0 + 0.5 * i) * frame.MPD;
            return frame;
        }
        #endregion
    }
}
