/*
 * Describes one color point: its gamma, its white point index and its white chromaticity values
 * keyed by ChromaAxis.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorPoint : IColorPoint
    {
        public double ColorPointGamma { get; set; }

        private IDictionary<ChromaAxis, double> _whiteChromaticity;
        /// <summary>
        /// Created empty on first read, so callers add entries in place instead of assigning a
        /// dictionary.
        /// </summary>
        public IDictionary<ChromaAxis, double> WhiteChromaticity { get { return _whiteChromaticity ?? (_whiteChromaticity = new Dictionary<ChromaAxis, double>()); } }

        public int WhitePointIndex { get; set; }
    }
}
