/*
 * Shows a TriggerVM in a ContactTallyTriggerEditView; ContactTallyTriggerPresenter and the other
 * trigger presenters in this folder take the same view model type.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.Edit;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class ContactTallyTriggerEditPresenter : PresenterBase
    {
        public ContactTallyTriggerEditPresenter(TriggerVM vm)
        {
            ViewModel = vm;
        }

        /// <summary>
        /// A new view is created on each call, and the view model is not passed to it here.
        /// </summary>
        protected override FrameworkElement InstantiateView() => new ContactTallyTriggerEditView();
    }
}
