/*
 * Plain data holder for vendor and product fields. Every member is an auto-property, so the
 * strings and Version start null and the week and year start at 0.
 */
using System;

namespace RENRILIA.EDIDEditor.Model
{
    public class VendorProductInformation : IVendorProductInformation
    {
        #region Properties

        public string ManufacturerID { get; set; }
        public string ProductCode { get; set; }
        public string SerialNumber { get; set; }
        public int WeekOfManufacture { get; set; }
        public int YearOfManufacture { get; set; }
        public Version Version { get; set; }

        #endregion
    }
}
