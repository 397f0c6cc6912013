/*
 * Extends the display parameters with analogue signal level and supported sync input strings.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IVGADisplayParametersVM : IDisplayParametersVM
    {
        string SignalLevelInputStandard { get; }
        string SyncInputsSupported { get; }
    }
}
