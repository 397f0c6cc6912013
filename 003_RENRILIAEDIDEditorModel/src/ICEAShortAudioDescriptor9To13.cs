/*
 * Short audio descriptor variant that adds one integer value dependent on the format code.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor9To13 : ICEAShortAudioDescriptor
    {
        #region Properties

        int AudioFormatCodeDependentValue { get; set; }

        #endregion
    }
}
