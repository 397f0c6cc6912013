/*
 * HDMI vendor-specific block variant that adds video and audio latency values for progressive and
 * interlaced modes; IsInterlacedLatencyDataAvailable marks whether the interlaced pair holds data.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMILatencyVSDB : ICEAHDMIVendorSpecificDataBlock
    {
        #region Properties

        int VideoLatency { get; set; }
        int AudioLatency { get; set; }
        bool IsInterlacedLatencyDataAvailable { get; set; }
        int InterlacedVideoLatency { get; set; }
        int InterlacedAudioLatency { get; set; }
        #endregion
    }
}
