/*
 * Extends the shared display-parameters view model with two VGA-specific fields: the signal level
 * standard and the supported sync inputs. It keeps its own reference to the model and casts it to
 * IVGADisplayParameters when reading those fields. The base class supplies the section header,
 * video input, image size and power management values. GenerateReportRowContent lays all of these
 * out as one indented report section that ends in a blank spacer row.
 */
#region Using Directives

using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  class VGADisplayParametersVM : DisplayParametersVM, IVGADisplayParametersVM
  {
    #region Constructors

    public VGADisplayParametersVM(IDisplayParameters displayParameters, IVendorProductInformation vendorProductInformation)
      : base(displayParameters, vendorProductInformation)
    {
      _displayParameters = displayParameters;
    }

    #endregion

    #region Properties

    private string SignalLevelStandardLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_SignalLevelStandardLabel"); }
    }

    private string SyncInputsSupportedLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_SyncInputsSupportedLabel"); }
    }

    /// <summary>
    /// The as cast yields null for a model that does not implement IVGADisplayParameters.
    /// SignalLevelInputStandard and SyncInputsSupported dereference the result, so this VM needs a
    /// model that implements that interface.
    /// </summary>
    private IVGADisplayParameters DisplayParameters
    {
      get { return _displayParameters as IVGADisplayParameters; }
    }

    public string SignalLevelInputStandard
    {
      get { return GetSignalLevelDisplayText(); }
    }

    public string SyncInputsSupported
    {
      get { return StringDisplayHelper.GetDisplayString(DisplayParameters.SyncInputsSupported); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get a collection of Rows content for a report
    /// </summary>
    /// <remarks>The order should be managed based on what order table rows should be displayed on a report.</remarks>
    public override IList<IReportRowVM> GenerateReportRowContent()
    {
      // Row order here is the report order. Each label is paired with its value, and the trailing
      // empty TitleIndentedVM separates this section from the next.
      var tableRowContent = new List<IReportRowVM>
                            {
                              new TitleIndentedVM(SectionHeader),
                              new RowWith2ColumnsIndentedVM(VideoInputDefinitionLabel, VideoSignalInterface),
                              new RowWith2ColumnsIndentedVM(SignalLevelStandardLabel, SignalLevelInputStandard),
                              new RowWith2ColumnsIndentedVM(SyncInputsSupportedLabel, SyncInputsSupported),
                              new RowWith2ColumnsIndentedVM(MaxImageSizeLabel, MaxImageSize),
                              new RowWith2ColumnsIndentedVM(PowerManagementLabel, PowerManagement),
                              new TitleIndentedVM(string.Empty)
                            };

      return tableRowContent;
    }

    /// <summary>
    /// Maps the model's string code to a localized label. The codes SignalLevelStandard0 to
    /// SignalLevelStandard3 each have their own resource. Any other value, including null, falls
    /// through to the not-applicable text.
    /// </summary>
    private string GetSignalLevelDisplayText()
    {
      var signalLevelStandard = DisplayParameters.SignalLevelStandard;
      switch (signalLevelStandard)
      {
        case "SignalLevelStandard0":
          return ResourceLocator.GetResourceString("Fixed_SignalLevelStandard0");
        case "SignalLevelStandard1":
          return ResourceLocator.GetResourceString("Fixed_SignalLevelStandard1");
        case "SignalLevelStandard2":
          return ResourceLocator.GetResourceString("Fixed_SignalLevelStandard2");
        case "SignalLevelStandard3":
          return ResourceLocator.GetResourceString("Fixed_SignalLevelStandard3");
        default:
          return ResourceLocator.GetResourceString("Fixed_NotApplicable");
      }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Kept apart from the base class's copy so that DisplayParameters can cast it to the VGA
    /// interface.
    /// </summary>
    private readonly IDisplayParameters _displayParameters;

    #endregion
  }
}
