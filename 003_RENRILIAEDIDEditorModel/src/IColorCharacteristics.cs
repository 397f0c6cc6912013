/*
 * Color characteristics contract: default color space text, gamma, and chroma data keyed by
 * ChromaColor (red, green, blue and white).
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IColorCharacteristics
    {
        #region Properties

        string DefaultColorSpace { get; set; }
        double Gamma { get; set; }
        IDictionary<ChromaColor, ChromaData> Chroma { get; }

        #endregion
    }
}
