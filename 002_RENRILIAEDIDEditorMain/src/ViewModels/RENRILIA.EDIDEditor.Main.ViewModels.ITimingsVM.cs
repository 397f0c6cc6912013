/*
 * Declares the timings view model: a header and a string list each for the established and
 * standard timings, with report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.Infrastructure.Interfaces;

    public interface ITimingsVM : IViewModel, IReportRowContent
    {
        string EstablishedTimingsHeader { get; }
        string StandardTimingsHeader { get; }

        IList<string> EstablishedTimings { get; }
        IList<string> StandardTimings { get; }
    }
}
