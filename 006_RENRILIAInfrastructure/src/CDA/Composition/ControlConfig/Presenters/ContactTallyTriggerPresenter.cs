/*
 * Shows a TriggerVM in a ContactTallyTriggerView, the non-edit partner of
 * ContactTallyTriggerEditPresenter, which takes the same view model type.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class ContactTallyTriggerPresenter : PresenterBase
    {
        public ContactTallyTriggerPresenter(TriggerVM vm)
        {
            ViewModel = vm;
        }

        /// <summary>
        /// Unlike ActionsView, this view takes no constructor arguments.
        /// </summary>
        protected override FrameworkElement InstantiateView() => new ContactTallyTriggerView();
    }
}
