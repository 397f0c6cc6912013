/*
 * Declares the vendor and product view model: manufacturer ID and name, product code and serial as
 * strings, week and year of manufacture as integers, and the EDID version as System.Version.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IVendorProductInfoVM : IViewModel, IReportRowContent
    {
        string ManufacturerID { get; }
        string ManufacturerName { get; }
        string ProductCode { get; }
        string SerialNumber { get; }
        int WeekOfManufacture { get; }
        int YearOfManufacture { get; }
        Version EDIDVersion { get;  }
    }
}
