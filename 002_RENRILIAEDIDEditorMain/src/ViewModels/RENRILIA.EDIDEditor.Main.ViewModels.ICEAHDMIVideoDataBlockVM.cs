/*
 * An assembly-internal view model that exposes an HDMI video data block as a payload string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    internal interface ICEAHDMIVideoDataBlockVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
