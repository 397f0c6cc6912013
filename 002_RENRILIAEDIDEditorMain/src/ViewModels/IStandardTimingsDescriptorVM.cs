/*
 * Report row content for a standard timings descriptor that lists each timing as a string in an
 * observable collection and also implements IDescriptorVM.
 */
using System.Collections.ObjectModel;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IStandardTimingsDescriptorVM : IDescriptorVM, IViewModel, IReportRowContent
    {
        #region Properties

        ObservableCollection<string> StandardTimings { get; }

        #endregion Properties
    }
}
