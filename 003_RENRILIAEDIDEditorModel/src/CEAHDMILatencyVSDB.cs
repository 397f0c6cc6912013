/*
 * HDMI vendor-specific block extended with progressive and interlaced audio and video latencies,
 * plus a flag saying whether the interlaced pair is available.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAHDMILatencyVSDB : CEAHDMIVendorSpecificDataBlock, ICEAHDMILatencyVSDB
    {
        public int AudioLatency { get; set; }
        public int InterlacedAudioLatency { get; set; }
        public int InterlacedVideoLatency { get; set; }
        public int VideoLatency { get; set; }

        public bool IsInterlacedLatencyDataAvailable { get; set; }
    }
}
