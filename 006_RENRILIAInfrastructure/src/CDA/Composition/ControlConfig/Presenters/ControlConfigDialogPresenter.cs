/*
 * Supplies a ControlConfigDialog window to the dialog base class, with no view model of its own.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class ControlConfigDialogPresenter : DialogPresenterBase
    {
        /// <summary>
        /// Returns a null view model, as the CEC, RS232 and SIS dialog presenters also do.
        /// </summary>
        protected override IViewModel InstantiateViewModel() => null;

        protected override Window InstantiateWindow() => new ControlConfigDialog();
    }
}
