/*
 * Presents vendor and product identification from the model, both as read-only values and as a
 * report section. Each value property reads straight through to the injected model on every
 * access, and each label is fetched from the resource locator on every access.
 * GenerateReportRowContent pairs the labels with their values in a fixed order, converting the
 * integer and version values with ToString.
 */
#region Using Directives

using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  class VendorProductInfoVM : ViewModel, IVendorProductInfoVM
  {
    #region Constructors

    public VendorProductInfoVM(IVendorProductInformation vendorProductInformation)
      : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
    {
      _vendorProductInformation = vendorProductInformation;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The header and label properties are private because they are only used to build report rows.
    /// </summary>
    private string SectionHeader
    {
      get { return ResourceLocator.GetResourceString("Fixed_VendorProductInfoSectionHeader"); }
    }

    private string ManufacturerIDLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_ManufacturerIDLabel"); }
    }

    private string ProductCodeLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_ProductCodeLabel"); }
    }

    private string SerialNumberLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_SerialNumberLabel"); }
    }

    private string WeekOfManufactureLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_WeekOfManufactureLabel"); }
    }

    private string YearOfManufactureLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_YearOfManufactureLabel"); }
    }

    private string EDIDVersionLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_EDIDVersionLabel"); }
    }

    /// <summary>
    /// Exposed as System.Version. In the report it appears through Version.ToString, so a
    /// two-component version such as 1.3 prints as "1.3".
    /// </summary>
    public System.Version EDIDVersion
    {
      get { return _vendorProductInformation.Version; }
    }

    public string ManufacturerID
    {
      get { return _vendorProductInformation.ManufacturerID; }
    }

    /// <summary>
    /// Resolved on each read from ManufacturerID through ManufacturerNameHelper. It is not part of
    /// the report rows.
    /// </summary>
    public string ManufacturerName
    {
      get { return ManufacturerNameHelper.GetManufacturerName(_vendorProductInformation.ManufacturerID); }
    }

    public string ProductCode
    {
      get { return _vendorProductInformation.ProductCode; }
    }

    public string SerialNumber
    {
      get { return _vendorProductInformation.SerialNumber; }
    }

    /// <summary>
    /// Passed through exactly as the model stores it, with no range check or conversion.
    /// </summary>
    public int WeekOfManufacture
    {
      get { return _vendorProductInformation.WeekOfManufacture; }
    }

    public int YearOfManufacture
    {
      get { return _vendorProductInformation.YearOfManufacture; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Get a collection of Rows content for a report
    /// </summary>
    /// <remarks>The order should be managed based on what order table rows should be displayed on a report.</remarks>
    public IList<IReportRowVM> GenerateReportRowContent()
    {
      // Row order here is the report order. The week and year print as plain integers, and the
      // final empty TitleIndentedVM acts as a spacer before the next section.
      var tableRowContent = new List<IReportRowVM>
                            {
                              new TitleIndentedVM(SectionHeader),
                              new RowWith2ColumnsIndentedVM(ManufacturerIDLabel, ManufacturerID),
                              new RowWith2ColumnsIndentedVM(ProductCodeLabel, ProductCode),
                              new RowWith2ColumnsIndentedVM(SerialNumberLabel, SerialNumber),
                              new RowWith2ColumnsIndentedVM(WeekOfManufactureLabel, WeekOfManufacture.ToString()),
                              new RowWith2ColumnsIndentedVM(YearOfManufactureLabel, YearOfManufacture.ToString()),
                              new RowWith2ColumnsIndentedVM(EDIDVersionLabel, EDIDVersion.ToString()),
                              new TitleIndentedVM(string.Empty)
                            };

      return tableRowContent;
    }

    #endregion

    #region Fields
    /// <summary>
    /// This is the only data source. The VM caches nothing, so model changes appear on the next
    /// read of any property.
    /// </summary>
    private readonly IVendorProductInformation _vendorProductInformation;
    #endregion
  }
}
