/*
 * Base HDMI Forum vendor-specific block view model: an integer Version, plus display strings for
 * TMDS rate, 3D, scrambling, SCDC and deep-colour capabilities. ICEAHDMIForumVSDB21VM extends it.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{   
    public interface ICEAHDMIForumVSDBVM : ICEAVendorSpecificDataBlockVM
    {
        int Version { get; }
        string MaxTMDSCharacterRate { get; }
        string OSDDisparity3D { get; }
        string DualView { get; }
        string IndependentView { get; }
        string LTE340Scramble { get;}
        string ReadRequest { get; }
        string SCDC { get; }
        string DeepColor10Bits { get; }
        string DeepColor12Bits { get; }
        string DeepColor16Bits { get; }
    }
}
