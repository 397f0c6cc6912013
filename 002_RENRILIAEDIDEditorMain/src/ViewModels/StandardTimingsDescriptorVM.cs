#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  /// <summary>
  /// ViewModel to hold Standard Timings information.
  /// </summary>
  public class StandardTimingsDescriptorVM : ViewModel, IStandardTimingsDescriptorVM
  {
    #region Constructors

    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="descriptor">The standard timing descriptor to use as a data source.</param>
    /// <param name="descriptorNumber">The number of the descriptor shown in its header.</param>
    public StandardTimingsDescriptorVM(IStandardTimingDescriptor descriptor, int descriptorNumber)
      : base(ResourceLocatorDefault.Instance)
    {
      _standardTimingDescriptor = descriptor;
      _descriptorNumber = descriptorNumber;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Text description in the form of "Standard Timing Supported #(n)" where (n) is a number starting at 1
    /// </summary>
    public string DescriptorHeader
    {
      get { return string.Format(ResourceLocator.GetResourceString("Fixed_StandardTimingDescriptorSectionHeader"), _descriptorNumber); }
    }

    private string SectionHeader
    {
      get { return DescriptorHeader; }
    }

    /// <summary>
    /// List of text information for each standard timing
    /// </summary>
    public ObservableCollection<string> StandardTimings
    {
      get { return _standardTimings ?? (_standardTimings = InitializeStandardTimings()); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get a collection of Rows content for a report
    /// </summary>
    /// <remarks>The order should be managed based on what order table rows should be displayed on a report.</remarks>
    public IList<IReportRowVM> GenerateReportRowContent()
    {
      var returnValue = new List<IReportRowVM>();
      returnValue.Add(new TitleIndentedVM(SectionHeader));
      foreach (var standardTiming in StandardTimings)
      {
        returnValue.Add(new RowWith1ColumnVM(standardTiming));
      }
      returnValue.Add(new TitleIndentedVM(string.Empty));

      return returnValue;
    }

    private ObservableCollection<string> InitializeStandardTimings()
    {
      var returnValue = new ObservableCollection<string>();
      foreach (var standardTiming in _standardTimingDescriptor.StandardTimings)
      {
        if (standardTiming.ActivePixels[Orientation.Horizontal] > 0
            && standardTiming.ActivePixels[Orientation.Vertical] > 0)
        {
          returnValue.Add(string.Format("{0} x {1} @{2} Hz", standardTiming.ActivePixels[Orientation.Horizontal], standardTiming.ActivePixels[Orientation.Vertical], standardTiming.RefreshRate));
        }
      }
      return returnValue;
    }

    private readonly IStandardTimingDescriptor _standardTimingDescriptor;
    private readonly int _descriptorNumber;
    private ObservableCollection<string> _standardTimings;
    #endregion
  }
}
