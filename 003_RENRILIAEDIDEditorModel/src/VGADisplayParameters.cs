/*
 * VGA display parameters: inherits DisplayParameter and adds the signal-level standard and the
 * supported sync inputs as strings.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class VGADisplayParameters : DisplayParameter, IVGADisplayParameters
    {
        #region Properties

        public string SignalLevelStandard { get; set; }
        public string SyncInputsSupported { get; set; }

        #endregion
    }
}
