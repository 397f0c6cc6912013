/*
 * Produces the report rows for the extension block count read from the VESA block. The rows are a
 * label/value row followed by a blank indented spacer row.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Contracts.Resources;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;

    internal class ExtensionDetailsVM : ViewModel, IExtensionDetailsVM
    {

        private readonly IVESABlock _vesaBlock;

        private string ExtensionBlockLabel
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_ExtensionBlockLabel");
            }
        }

        public ExtensionDetailsVM(IVESABlock vesaBlock)
            : base(ResourceLocatorDefault.Instance)
        {
            _vesaBlock = vesaBlock;
        }

        /// <summary>
        /// Gets the Extension Block Number.
        /// </summary>
        public int NumberOfExtensionBlock
        {
            get
            {
                return _vesaBlock.ExtensionBlock;
            }
        }

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // The count is formatted with int.ToString, so it shows as a plain decimal number, for
            // example "1".
            return new List<IReportRowVM>
                       {
                           new RowWith2ColumnsVM(ExtensionBlockLabel, NumberOfExtensionBlock.ToString()),
                           new TitleIndentedVM(string.Empty)
                       };
        }
    }

}
