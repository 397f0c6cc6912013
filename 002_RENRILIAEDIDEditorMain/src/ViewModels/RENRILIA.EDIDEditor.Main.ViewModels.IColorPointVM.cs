/*
 * One colour point: display counter text, an integer index, a gamma value, and white chromaticity
 * keyed by ChromaAxis.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.EDIDEditor.Model;

    public interface IColorPointVM : Infrastructure.Interfaces.IViewModel
    {
        string ColorPointDisplayCounterText { get; }
        int ColorPointIndex { get; }
        double ColorPointGamma { get; }
        IDictionary<ChromaAxis, double> WhiteChromaticity { get; }
    }
}
