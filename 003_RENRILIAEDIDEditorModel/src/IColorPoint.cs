/*
 * One color point: a white point index, the white chromaticity for each ChromaAxis (X and Y), and
 * a gamma value.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IColorPoint
    {
        #region Properties

        int WhitePointIndex { get; set; }
        IDictionary<ChromaAxis, double> WhiteChromaticity { get; }
        double ColorPointGamma { get; set; }
        #endregion
    }
}
