/*
 * Report row content for a room configuration data block: the speaker count, the SLD, Speaker and
 * Display fields, and the maximum and display coordinates, all as strings, plus a dictionary
 * mapping channels to Supported values.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IRoomConfigurationDataBlockVM : IViewModel, IReportRowContent
    {
        string SpeakerCount { get; }

        string SLD { get; }

        string Speaker { get; }

        string Display { get; }

        string Xmax { get; }

        string Ymax { get; }

        string Zmax { get; }

        string DisplayX { get; }

        string DisplayY { get; }

        string DisplayZ { get; }

        /// <summary>
        /// Keys are RCSpeakerAllocationChannelVM members; only the channels the implementer adds
        /// appear here.
        /// </summary>
        IDictionary<RCSpeakerAllocationChannelVM, Supported> RCSpeakerAllocationChannels { get; }
    }
}
