using System.Collections.Generic;
using System.Text;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class CEAReservedDataBlockVM : ViewModel, ICEAReservedDataBlockVM
  {
    private readonly ICEAReservedDataBlock _ceaReservedDataBlock;

    private string SectionHeader
    {
      get { return ResourceLocator.GetResourceString("Fixed_Reserved"); }
    }

    private string PayloadDataLabel
    {
      get { return ResourceLocator.GetResourceString("Fixed_PayloadDataLabel"); }
    }

    /// <summary>
    /// Initializes a new instance of the CEAReservedDataBlockVM class.
    /// </summary>
    /// <param name="ceaReservedDataBlock">any reserved data block</param>
    public CEAReservedDataBlockVM(ICEAReservedDataBlock ceaReservedDataBlock)
      : base(ResourceLocatorDefault.Instance)
    {
      this._ceaReservedDataBlock = ceaReservedDataBlock;
    }

    public string Payload
    {
      get
      {
        return GetPayloadDisplayString(this._ceaReservedDataBlock.Payload);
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
    /// <param name="payload">The paylod of the extended tag at CEAReservedDataBlock.</param>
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
