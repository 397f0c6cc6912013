using RENRILIA.Infrastructure.Resources;
using System.Collections.Generic;
using System.Text;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class CEAMiscellaneousAudioFieldsVM : ViewModel, ICEAMiscellaneousAudioFieldsVM
  {
    private readonly ICEAMiscellaneousAudioFields _miscellaneousAudioFields;

    private string SectionHeader
    {
      get { return ResourceLocator.GetResourceString("Fixed_CEAMiscellaneousAudioFieldsSectionHeader"); }
    }

    private string PayloadDataLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_PayloadDataLabel"); }
    }

    /// <summary>
    /// Initializes a new instance of the CEAMiscellaneousAudioFieldsVM class.
    /// </summary>
    /// <param name="miscellaneousAudioFields">the miscellaneous audio fields.</param>
    public CEAMiscellaneousAudioFieldsVM(ICEAMiscellaneousAudioFields miscellaneousAudioFields)
      : base(ResourceLocatorDefault.Instance)
    {
      this._miscellaneousAudioFields = miscellaneousAudioFields;
    }

    public string Payload
    {
      get
      {
        return GetPayloadDisplayString(this._miscellaneousAudioFields.Payload);
      }
    }

    /// <inheritdoc />
    public IList<IReportRowVM> GenerateReportRowContent()
    {
      return new List<IReportRowVM>()
      {
        new TitleIndentedVM(SectionHeader),
        new RowWith2ColumnsIndentedVM(PayloadDataLabel, Payload),
        new TitleIndentedVM(string.Empty)
      };
    }

    /// <summary>
    /// To get the formatted payload data for display purpose.
    /// </summary>
    /// <param name="payload">The paylod of the miscellaneous audio fields.</param>
    /// <returns>Formatted paylod string.</returns>
    private static string GetPayloadDisplayString(IList<int> payload)
    {
      StringBuilder payloadString = new StringBuilder();
      foreach(var byteData in payload)
      {
        payloadString.Append($"{byteData:X02} ");
      }
      return payloadString.ToString();
    }
  }
}
