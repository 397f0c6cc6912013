/*
 * Holds one chromaticity coordinate pair as X and Y doubles.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class ChromaData
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
