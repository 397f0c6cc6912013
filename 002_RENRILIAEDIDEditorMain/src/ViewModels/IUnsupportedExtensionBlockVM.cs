/*
 * Report row content for an unsupported extension block, carrying only a header string and a
 * message string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IUnsupportedExtensionBlockVM : IViewModel, IReportRowContent
    {
        #region Properties
        
        string UnsupportedExtensionBlockHeader { get; }
        
        string UnsupportedExtensionBlockMessage { get; }

        #endregion Properties
    }
}
