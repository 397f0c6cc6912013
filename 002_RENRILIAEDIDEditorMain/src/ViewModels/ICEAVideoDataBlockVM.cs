/*
 * Report row content for a video data block, exposing its short video descriptors as a list of
 * view models.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAVideoDataBlockVM : IViewModel, IReportRowContent
    {
        IList<ICEAShortVideoDescriptorVM> ShortVideoDescriptorsVM { get; }
    }
}
