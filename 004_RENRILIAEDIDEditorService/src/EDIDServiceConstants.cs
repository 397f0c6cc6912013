namespace RENRILIA.EDIDEditor.Service
{
    /// <summary>Audio format codes (CTA-861) that an HDMI 3D audio descriptor may carry.</summary>
    public static class AudioCompressionType
    {
        public const int LPCM = 1;
        public const int OneBitAudio = 9;
    }

    /// <summary>ACAT values of the HDMI 3D speaker allocation descriptor.</summary>
    public static class HDMI3DSpeakerAllocationDescriptorType
    {
        public const int SpeakerAllocation10Channel = 1;
        public const int SpeakerAllocation22Channel = 2;
        public const int SpeakerAllocation30Channel = 3;
    }

    /// <summary>The colour characteristics' default colour space text (as the model builder writes it).</summary>
    public static class ColorChar
    {
        public const string DefaultColorSpace = "Default";
    }
}
