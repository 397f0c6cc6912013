/*
 * Adds 16, 20 and 24 bit sample-size support booleans to the base short audio descriptor for LPCM.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{    
    #region ICEAShortAudioDescriptorLpcmVM

    public interface ICEAShortAudioDescriptorLpcmVM : ICEAShortAudioDescriptorVM
    {
        bool Is16BitSupported { get; }
        bool Is20BitSupported { get; }
        bool Is24BitSupported { get; }
    }

    #endregion
}
