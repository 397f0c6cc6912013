/*
 * Wraps one color point model, passing through its gamma, white point index and chromaticity, and
 * adds a localized counter caption.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class ColorPointVM : ViewModel, IColorPointVM
    {
        private readonly IColorPoint _colorPoint;
        /// <summary>
        /// Position given by the creating descriptor view model, counting from 1. It is used only
        /// by the counter caption and is independent of ColorPointIndex.
        /// </summary>
        private readonly int _displayCounter;

        public ColorPointVM(IColorPoint colorPoint, int displayCounter)
            : base(ResourceLocatorDefault.Instance)
        {
            _colorPoint = colorPoint;
            _displayCounter = displayCounter;
        }

        /// <summary>
        /// Substitutes the counter into the localized format string on every read.
        /// </summary>
        public string ColorPointDisplayCounterText { get { return string.Format(ResourceLocator.GetResourceString("Fixed_ColorPointDisplayCounterText"), _displayCounter); } }

        public double ColorPointGamma
        {
            get { return _colorPoint.ColorPointGamma; }
        }

        public int ColorPointIndex
        {
            get { return _colorPoint.WhitePointIndex; }
        }

        public IDictionary<ChromaAxis, double> WhiteChromaticity
        {
            get { return _colorPoint.WhiteChromaticity; }
        }
    }
}
