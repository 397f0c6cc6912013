/*
 * Report row content for an InfoFrame data block: the payload and the SupportedVSIFs text as
 * strings, plus a list of short InfoFrame descriptor view models.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IInfoFrameDataBlockVM : IViewModel, IReportRowContent
    {
        #region Properties

        string Payload { get; }

        string SupportedVSIFs { get; }

        List<IShortInfoFrameDescriptorVM> ShortInfoFrameDescriptors { get; } 

        #endregion Properties
    }
}
