using System.Collections.Generic;
using System.Text;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class CEAHDMIVideoDataBlockVM : ViewModel, ICEAHDMIVideoDataBlockVM
  {
    private readonly ICEAHDMIVideoDataBlock _hdmiVideoDataBlock;

    private string SectionHeader
    {
      get { return ResourceLocator.GetResourceString("Fixed_CEAHDMIVideoDataBlockSectionHeader"); }
    }

    private string PayloadDataLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_PayloadDataLabel"); }
    }

    /// <summary>
    /// Initializes a new instance of the CEAHDMIVideoDataBlockVM class.
    /// </summary>
    /// <param name="hdmiVideoDataBlock">the HDMI video data block.</param>
    public CEAHDMIVideoDataBlockVM(ICEAHDMIVideoDataBlock hdmiVideoDataBlock)
      : base(ResourceLocatorDefault.Instance)
    {
    _hdmiVideoDataBlock = hdmiVideoDataBlock;
    }

    public string Payload
    {
      get
      {
        return GetPayloadDisplayString(this._hdmiVideoDataBlock.Payload);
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
    /// <param name="payload">The paylod of the extended tag at ICEAHDMIVideoDataBlock.</param>
    /// <returns>Formatted paylod string.</returns>
    private static string GetPayloadDisplayString(IList<int> payload)
    {
      StringBuilder payloadString = new StringBuilder();
      foreach (var byteData in payload)
      {
        payloadString.Append($"{byteData:X02} ");
      }
      return payloadString.ToString();
    }
  }
}
