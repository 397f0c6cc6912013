/*
 * Shows a TriggerVM in a TriggerEditView; TriggerPresenter takes the same view model type with a
 * TriggerView, and the contact tally presenters follow the same pattern.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.Edit;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class TriggerEditPresenter : PresenterBase
    {
        public TriggerEditPresenter(TriggerVM vm)
        {
            ViewModel = vm;
        }

        protected override FrameworkElement InstantiateView() => new TriggerEditView();
    }
}
