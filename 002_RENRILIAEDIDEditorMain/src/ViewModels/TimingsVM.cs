#region Using Directives

using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  /// <summary>
  /// ViewModel to hold Established Timings information.
  /// </summary>
  class TimingsVM : ViewModel, ITimingsVM
  {
    #region Constructors

    /// <summary>
    /// Standard Constructor
    /// </summary>
    /// <param name="establishedTimings">Text of the established timings.</param>
    /// <param name="standardTimings">The standard timings.</param>
    public TimingsVM(IList<string> establishedTimings, IList<IStandardTiming> standardTimings)
      : base(ResourceLocatorDefault.Instance)
    {
      _establishedTimings = establishedTimings;
      _standardTimings = standardTimings;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Text description for Established Timings section
    /// </summary>
    public string EstablishedTimingsHeader
    {
      get { return string.Format(ResourceLocator.GetResourceString("Fixed_EstablishedTimingsSectionHeader"), _establishedTimings.Count > 0 ? string.Empty : ResourceLocator.GetResourceString("Fixed_NotInUse")); }
    }

    /// <summary>
    /// Text description for Standard Timings section
    /// </summary>
    public string StandardTimingsHeader
    {
      get { return string.Format(ResourceLocator.GetResourceString("Fixed_StandardTimingsSectionHeader"), _standardTimings.Count > 0 ? string.Empty : ResourceLocator.GetResourceString("Fixed_NotInUse")); }
    }

    /// <summary>
    /// List of established timings to be displayed
    /// </summary>
    public IList<string> EstablishedTimings
    {
      get { return _establishedTimings; }
    }

    /// <summary>
    /// List of standard timings to be displayed
    /// </summary>
    public IList<string> StandardTimings
    {
      get { return _standardTimingsToDisplay ?? (_standardTimingsToDisplay = GetStandardTimingsToDisplay()); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get a collection of Rows content for a report
    /// </summary>
    /// <remarks>The order should be managed based on what order table rows should be displayed on a report.</remarks>
    public IList<IReportRowVM> GenerateReportRowContent()
    {
      var tableRowContent = new List<IReportRowVM>();
      tableRowContent.Add(new TitleIndentedVM(EstablishedTimingsHeader));
      foreach (var timing in EstablishedTimings)
      {
        tableRowContent.Add(new RowWith1ColumnVM(timing));
      }
      tableRowContent.Add(new TitleIndentedVM(string.Empty));
      tableRowContent.Add(new TitleIndentedVM(StandardTimingsHeader));
      var rows = new List<IReportRowVM>();
      foreach (var standardTiming in StandardTimings)
      {
        rows.Add(new RowWith1ColumnVM(standardTiming));
      }
      tableRowContent.AddRange(rows);
      tableRowContent.Add(new TitleIndentedVM(string.Empty));
      return tableRowContent;
    }

    private IList<string> GetStandardTimingsToDisplay()
    {
      var returnValue = new List<string>();
      foreach (var stdTiming in _standardTimings)
      {
        returnValue.Add(stdTiming.ToString());
      }

      return returnValue;
    }

    #endregion

    #region Fields

    private readonly IList<string> _establishedTimings;
    private readonly IList<IStandardTiming> _standardTimings;
    private IList<string> _standardTimingsToDisplay;
    #endregion
  }
}
