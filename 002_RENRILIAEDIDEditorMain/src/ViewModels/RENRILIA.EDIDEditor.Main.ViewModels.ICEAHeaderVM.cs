/*
 * Declares the CEA extension header view model: a System.Version for the CEA revision, DTD counts
 * as integers, and support flags as strings, with report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAHeaderVM : IViewModel, IReportRowContent
    {
        Version CEAVersion { get; }

        int NumberOfDTDPresent { get; }

        string UnderscanSupport { get; }

        string BasicAudioSupport { get; }

        string YUV444Support { get; }

        string YUV422Support { get; }

        int NumberOfNativeDTDs { get; }
    }
}
