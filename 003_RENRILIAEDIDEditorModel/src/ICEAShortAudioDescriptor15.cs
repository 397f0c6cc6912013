/*
 * Short audio descriptor variant that carries an audio format code extension value; the Cxt
 * variants build on it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor15 : ICEAShortAudioDescriptor
    {
        int AudioFormatCodeExtension { get; set; }
    }
}
