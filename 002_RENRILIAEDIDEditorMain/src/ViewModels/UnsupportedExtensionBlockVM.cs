#region Using Directives

using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  class UnsupportedExtensionBlockVM : ViewModel, IUnsupportedExtensionBlockVM
  {
    public UnsupportedExtensionBlockVM(int blockNumber, IExtensionBlock extensionBlock)
      : base(ResourceLocatorDefault.Instance)
    {
      _blockNumber = blockNumber;
      _extensionBlock = extensionBlock;
    }

    /// <summary>
    /// Heading for the block along with a description of the type of unsupported extension block
    /// </summary>
    public string UnsupportedExtensionBlockHeader
    {
      get
      {
        return string.IsNullOrEmpty(_extensionBlock.ExtensionTagText)
          ? string.Format("Block {0}", _blockNumber)
          : string.Format(ResourceLocator.GetResourceString("Fixed_BlockLabel"), _blockNumber, _extensionBlock.ExtensionTagText);
      }
    }

    public string UnsupportedExtensionBlockMessage
    {
      get
      {
        return string.IsNullOrEmpty(_extensionBlock.ExtensionTagText)
          ? string.Format(ResourceLocator.GetResourceString("Fixed_InvalidExtensionBlock"))
          : string.Format(ResourceLocator.GetResourceString("Fixed_ExtensionNotSupported"), _extensionBlock.ExtensionTagText);
      }
    }

    /// <summary>
    /// Get a collection of Rows content for a report
    /// </summary>
    /// <remarks>The order should be managed based on what order table rows should be displayed on a report.</remarks>
    public IList<IReportRowVM> GenerateReportRowContent()
    {
      var tableRowContent = new List<IReportRowVM>
                            {
                              new TitleRowVM(UnsupportedExtensionBlockHeader),
                              new TitleIndentedVM(string.Empty),
                              new RowWith1ColumnVM(UnsupportedExtensionBlockMessage),
                              new TitleIndentedVM(string.Empty)
                            };

      return tableRowContent;
    }

    private readonly int _blockNumber;
    private readonly IExtensionBlock _extensionBlock;
  }
}
