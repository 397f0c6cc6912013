/*
 * Declares the colour characteristics view model: default colourspace text, a numeric gamma, and
 * one chroma string for each ChromaColor key, with report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IColorCharacteristicsVM: IViewModel, IReportRowContent
    {
        string DefaultColorspace { get; }
        double Gamma { get; }
        IDictionary<ChromaColor, string> Chroma { get; }
    }
}
