namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.Infrastructure.Interfaces;

    /// <summary>
    /// Provides a contract to be fulfilled by concrete CEA Audio Data Block implementations.
    /// </summary>
    public interface ICEAAudioDataBlockVM : IViewModel, IReportRowContent
    {
        /// <summary>
        /// Gets the short audio descriptor Views associated with the Audio Block.
        /// </summary>
        IList<ICEAShortAudioDescriptorVM> ShortAudioDescriptorsVM { get; }
    }
}
