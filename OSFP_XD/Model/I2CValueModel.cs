namespace OSFP_XD.Model
{
    /// <summary>
    /// One EEPROM byte as a row of the I2C grid.
    /// </summary>
    public class I2CValueModel
    {
        public string Address { get; set; }
        public string Hex { get; set; }
        public string Binary { get; set; }
        public string Ascii { get; set; }
    }
}
