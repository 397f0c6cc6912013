/*
 * Groups a display's color data: a chromaticity pair per ChromaColor, a default color space name
 * and a gamma value. Chroma is created empty on first read and has no setter.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorCharacteristics : IColorCharacteristics
    {
        private IDictionary<ChromaColor, ChromaData> _chroma;
        public IDictionary<ChromaColor, ChromaData> Chroma { get { return _chroma ?? (_chroma = new Dictionary<ChromaColor, ChromaData>());}}

        public string DefaultColorSpace { get; set; }

        public double Gamma { get; set; }
    }
}
