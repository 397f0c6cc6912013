/*
 * Report row content for a speaker location data block, exposing its descriptors as a List of
 * ISpeakerLocationDescriptorVM.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ISpeakerLocationDataBlockVM : IViewModel, IReportRowContent
    {
        #region Properties

        List<ISpeakerLocationDescriptorVM> ListOfSLD { get; }

        #endregion Properties
    }
}
