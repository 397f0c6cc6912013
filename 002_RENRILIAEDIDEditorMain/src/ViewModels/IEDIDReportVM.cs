/*
 * Contract for a report view model: an observable collection of report rows a view can bind to,
 * plus a switch for showing or hiding hex data.
 */
using System.Collections.ObjectModel;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IEDIDReportVM : IViewModel
    {
        #region Methods

        void ShowHexData(bool isHexDataShown);

        #endregion Methods

        #region Properties

        ObservableCollection<IReportRowVM> ReportRows { get; }

        #endregion Properties
    }
}
