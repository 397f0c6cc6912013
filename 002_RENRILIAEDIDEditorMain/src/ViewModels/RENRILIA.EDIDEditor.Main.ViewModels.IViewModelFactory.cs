/*
 * Creates report-row sources for each part of an EDID: a single source for the summary and for
 * each base block section, and lists for CEA or unsupported extension blocks, chosen by section
 * and block number.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using Infrastructure.Interfaces;
    using Main;

    public interface IViewModelFactory
    {
        IReportRowContent CreateSummaryVM();

        IReportRowContent CreateBlock0VM(Block0SectionType sectionType);

        IList<IReportRowContent> CreateCEABlockVM(CEABlockSectionType sectionType, int blockNumber);

        /// <summary>
        /// Takes the hex-data flag directly, whereas CEA blocks select hex data through
        /// CEABlockSectionType.
        /// </summary>
        IList<IReportRowContent> CreateUnsupportedBlockVM(int blockNumber, bool isHexDataShown);
    }
}
