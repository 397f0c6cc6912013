/*
 * Declares one parameterless operation that writes output to PDF.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IPDFSavingStrategy
    {
        void WriteToPDF();
    }
}
