namespace RENRILIA.EDIDEditor.Model
{
    public interface IVendorProductInformation
    {
        /// <summary>
        /// Returns an Ascii value; for example, the ‘W’ in SDC.
        /// The values for the 3 letters are interpreted as binary numbers to 
        /// construct the three Alphabetical letters; (present as Bytes 08 and 09).
        /// </summary>
        string ManufacturerID { get; set; }
        /// <summary>
        /// An arbitrary value from the OEM; present in Block Bytes 0A and 0B.
        /// </summary>
        string ProductCode { get; set; }
        /// <summary>
        /// Present as Block Bytes 0C to 0F.
        /// </summary>
        string SerialNumber { get; set; }
        /// <summary>
        /// Week of manufacture; 0x00 is invalid.
        /// </summary>
        int WeekOfManufacture { get; set; }
        /// <summary>
        /// Year of manufacture (1990 to 2245); shown as Byte 11.
        /// </summary>
        int YearOfManufacture { get; set; }
        /// <summary>
        /// EDID Structure*  (bytes 12 and 13 in the base block); the 
        /// revision numbers are interpreted as decimal  numbers.
        /// </summary>
        System.Version Version { get; set; }
    }
}
