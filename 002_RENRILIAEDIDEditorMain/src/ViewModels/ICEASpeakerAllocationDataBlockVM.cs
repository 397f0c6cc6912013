/*
 * Declares the speaker allocation block view model, whose supported channels form a
 * string-to-string dictionary, with its own report-row generation.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEASpeakerAllocationDataBlockVM : IViewModel, IReportRowContent
    {
        IDictionary<string, string> SpeakerChannelsSupported { get; }
    }
}
