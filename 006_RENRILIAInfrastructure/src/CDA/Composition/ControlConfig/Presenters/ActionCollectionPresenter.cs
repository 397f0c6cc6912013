/*
 * Pairs an ActionCollectionVM with an ActionsView, and passes the selection flag given at
 * construction into that view's constructor.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters
{
    public class ActionCollectionPresenter : PresenterBase
    {
        /// <summary>
        /// Kept from the constructor because the view is built later, in InstantiateView, and needs
        /// the flag at that point.
        /// </summary>
        private readonly bool hasSelection;
        public ActionCollectionPresenter(ActionCollectionVM vm, bool selection)
        {
            ViewModel = vm;
            hasSelection = selection;
        }

        protected override FrameworkElement InstantiateView() => new ActionsView(hasSelection);
    }
}
