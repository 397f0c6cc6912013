/*
 * Display parameters extended with VGA signal level and sync-input text.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IVGADisplayParameters : IDisplayParameters
    {
        string SignalLevelStandard { get; set; }
        string SyncInputsSupported { get; set; }
    }
}
