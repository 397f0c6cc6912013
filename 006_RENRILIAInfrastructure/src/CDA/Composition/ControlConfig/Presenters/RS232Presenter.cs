/*
 * Supplies an RS232Dialog window to the dialog base class; InstantiateViewModel returns null, so
 * this presenter provides no view model.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.UserDefined;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class RS232Presenter : DialogPresenterBase
    {
        protected override IViewModel InstantiateViewModel() => null;

        protected override Window InstantiateWindow() => new RS232Dialog();
    }
}
